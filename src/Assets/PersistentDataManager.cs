/*
 * Keeps one manager that survives scene loads, owns the persistent inventory and stores it as JSON
 * under Application.persistentDataPath. At start it loads the file into the inventory, then adds
 * any missing starting items. It saves on quit and whenever Save is called from elsewhere. Items
 * are flattened to primitive records for saving, and items sharing a grouping key collapse into
 * one record. On load, example items from ItemPresetsGallery rebuild them. The GUI controller is
 * not serialized here; it arrives only through SetGUIController.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenvarex.Items.Interfaces;
using UnityEngine;

public class PersistentDataManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private InventoryController inventoryController;

    [Header("Saving")]
    [SerializeField] private bool jsonPrettyPrint = true;
    [SerializeField] private string saveFileRelativePath = "save.oomsave";

    [Header("Options")]
    [SerializeField] private string[] atLeastOneAtStartItems;

    public static PersistentDataManager Instance { get; private set; }

    public bool JsonPrettyPrint => jsonPrettyPrint;

    public static InventoryController InventoryController => PersistentDataManager.Instance.inventoryController;

    public static InventoryGUIController InventoryGUIController => PersistentDataManager.Instance.inventoryGUIController;

    private InventoryGUIController inventoryGUIController;
    private string saveFilePath => Path.Combine(Application.persistentDataPath, saveFileRelativePath);

    private void Awake()
    {
        // A second manager destroys its own GameObject, so the first instance and its inventory
        // stay in use across scenes.
        if (PersistentDataManager.Instance != null && PersistentDataManager.Instance != this)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        else
        {
            PersistentDataManager.Instance = this;
        }

        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Load();

        foreach (string item in atLeastOneAtStartItems)
        {
            // Adds one only when no item with that ID exists, so an item already present,
            // including one just loaded, is not duplicated.
            if (inventoryController.GetItemsWithID(item).Count() == 0)
                inventoryController.AddItem(ItemPresetsGallery.GetItem(item));

            inventoryGUIController.RefreshGUI();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    [ContextMenu("Save")]
    public void Save()
    {
        SaveData saveData = new SaveData();

        List<PrimitiveItem> items = new List<PrimitiveItem>();

        // Optimized items are left out here because the next query saves them grouped; items
        // implementing neither interface are not saved at all.
        items.AddRange(
            PersistentDataManager.InventoryController.InventoryItems
                .Where(item => item is ISaveableItem && !(item is IOptimizedSaveableItem))
                .Select(item => (item as ISaveableItem).ToPrimitiveItem()));

        // Each group becomes one primitive, built by its first member from the whole group, so
        // five items sharing a key produce a single record.
        items.AddRange(
            PersistentDataManager.InventoryController.InventoryItems
                .Where(item => item is IOptimizedSaveableItem)
                .Select(item => item as IOptimizedSaveableItem)
                .GroupBy(saveable => saveable.GetSaveOptimizingGroupingKey(),
                         (saveable) => saveable,
                        (_, saveables) => saveables.First().ToPrimitiveItemOptimized(saveables.ToList()))
                .ToList());

        saveData.Items = items.ToArray();

        SaveToFile(saveData, saveFilePath);
    }

    [ContextMenu("Load")]
    public void Load()
    {
        SaveData? saveData = GetSaveData(saveFilePath);

        // A missing or unreadable file returns before DeleteAllItems, so the current inventory is
        // kept.
        if (saveData is null)
            return;

        var data = saveData.Value;

        PersistentDataManager.InventoryController.DeleteAllItems();

        var itemsToAdd = new List<InventoryItem>();
        itemsToAdd.AddRange(data.Items
            .Where(primitive => !primitive.IsOptimizedSave)
            .Select(primitive => ((ISaveableItem)ItemPresetsGallery.GetItemExample(primitive.ItemID)).GetInstanceUsingPrimitive(primitive)));

        // Each optimized record expands back into several instances, which SelectMany flattens
        // into the list.
        itemsToAdd.AddRange(data.Items
            .Where(primitive => primitive.IsOptimizedSave)
            .Select(primitive => ((IOptimizedSaveableItem)ItemPresetsGallery.GetItemExample(primitive.ItemID)).GetInstancesUsingOptimizedPrimitive(primitive))
            .SelectMany(x => x));

        itemsToAdd.ForEach(item => PersistentDataManager.InventoryController.ForceAddItem(item));

        inventoryGUIController.RefreshGUI();
    }

    private SaveData? GetSaveData(string path)
    {
        if (!File.Exists(path))
        {
            Debug.LogWarning($"File not found at path {path}");

            return null;
        }

        try
        {
            string json = File.ReadAllText(path);

            return JsonUtility.FromJson<SaveData>(json);
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Error deserializing file at path {path}: {ex}");

            return null;
        }
    }

    /// <summary>
    /// Returns false after logging any failure; Save ignores the result.
    /// </summary>
    private bool SaveToFile(SaveData saveData, string path)
    {
        string json;

        try
        {
            json = JsonUtility.ToJson(saveData, jsonPrettyPrint);

            File.WriteAllText(path, json);

            return true;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Failed to save to {path} : {ex}");

            return false;
        }
    }

    public void SetGUIController(InventoryGUIController controller) => inventoryGUIController = controller;
}
