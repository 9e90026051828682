using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Gallery of items that exist, to make typechecking and other static checking work. Uses Singleton pattern.
public class ItemPresetsGallery : MonoBehaviour
{
    private static ItemPresetsGallery instance;
    [SerializeReference] private InventoryItem[] items;
    private Dictionary<string, InventoryItem> idDictionary;

    void Awake()
    {
        // Keeps the first gallery across scene loads; any later duplicate destroys itself.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            // Fill up the instance dictionary based on the serialized variant required for Unity inspector to work with SerializedReference
            idDictionary = items.ToDictionary(item => item.ItemID, item => item);
        }
    }

    /// <summary>
    /// Returns a fresh copy. An unknown ID throws KeyNotFoundException.
    /// </summary>
    public static InventoryItem GetItem(string itemID) => instance.idDictionary[itemID].GetInstance();

    // Not for mutation, only for examinig
    public static InventoryItem GetItemExample(string itemID) => instance.idDictionary[itemID];
}
