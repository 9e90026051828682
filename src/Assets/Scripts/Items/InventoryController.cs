using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base for inventories. An item's owner is whichever controller last added it through
/// ForceAddItem.
/// </summary>
public abstract class InventoryController : MonoBehaviour
{
    protected List<InventoryItem> inventoryItems = new List<InventoryItem>();
    public IReadOnlyList<InventoryItem> InventoryItems => inventoryItems;


    /// <summary>
    /// Adds an item to player's inventory.
    /// </summary>
    /// <param name="addedItem">The item to add.</param>
    /// <returns>
    /// <c>true</c> if item was succesfully added. <br/> <c>false</c> if it couldn't be added.
    /// </returns>
    public virtual bool AddItem(InventoryItem addedItem)
    {
        if (CanAddItem(addedItem))
        {
            ForceAddItem(addedItem);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Upon calling, it adds an item to the inventory, without checking the requirements such as if there's a space for it.
    /// </summary>
    /// <param name="addedItem"></param>
    public virtual void ForceAddItem(InventoryItem addedItem)
    {
        // Skips every limit, so moving items between inventories never fails here. Also makes this
        // controller the item's owner.
        inventoryItems.Add(addedItem);
        addedItem.SetOwnership(this);
    }

    /// <summary>
    /// Checks if an item could be added into an inventory.
    /// </summary>
    /// <param name="addedItem">Item that we check if could be added to inventory</param>
    /// <returns> <c>true</c> if item could be added. <br/> <c>false</c> if it cannot be added. </returns>
    public virtual bool CanAddItem(InventoryItem addedItem)
    {
        // Counts by ItemID, so every instance of the same item counts toward the cap. Example:
        // with a max of 3 and three held, a fourth is rejected.
        int itemTypeCount = inventoryItems.Count(item => item.ItemID == addedItem.ItemID);

        // If no max amount, always can add
        if (addedItem.MaxItemAmount > 0 && itemTypeCount >= addedItem.MaxItemAmount)
            return false;

        return true;
    }

    public virtual bool CanDeleteItem(InventoryItem deletedItem)
    {
        if (!inventoryItems.Contains(deletedItem))
            return false;

        return true;
    }

    public virtual bool DeleteItem(InventoryItem deletedItem)
    {
        if (!CanDeleteItem(deletedItem))
            return false;

        ForceDeleteItem(deletedItem);

        return true;
    }

    /// <summary>
    /// Does not clear the item's owner, so a removed item still refers to this controller.
    /// </summary>
    public virtual void ForceDeleteItem(InventoryItem deletedItem)
    {
        inventoryItems.Remove(deletedItem);
    }

    public void DeleteAllItems()
    {
        inventoryItems.Clear();
    }

    /// <summary>
    /// Returns a new list, so callers may change the inventory while holding it.
    /// </summary>
    public List<InventoryItem> GetItemsWithID(string itemID)
    {
        return inventoryItems.Where(item => item.ItemID == itemID).ToList();
    }
}

/// <summary>
/// Assets act as presets. Runtime items are copies made by GetInstance, so changing a copy leaves
/// the asset as it is.
/// </summary>
public abstract class InventoryItem : ScriptableObject
{
    [Header("Properties")]
    [SerializeField] private string itemID;
    [SerializeField] private string itemName;
    [SerializeField] private Sprite sprite;

    [Header("Options")]
    [SerializeField] private int maxItemAmount;

    public string ItemID => itemID;
    public string ItemName => itemName;
    public int MaxItemAmount => maxItemAmount;
    public Sprite Sprite => sprite;
    protected InventoryController InventoryController { get; private set; }

    public virtual ItemRenderData GetRenderData(int stackSize)
    {
        return new ItemRenderData
        {
            Sprite = sprite,
            Number = (stackSize <= 1) ? " " : stackSize.ToString()
        };
    }

    public virtual InventoryItem GetInstance()
    {
        // Creates the runtime type so subclasses keep their own type; subclasses override this to
        // copy their extra fields.
        InventoryItem instance = CreateInstance(GetType()) as InventoryItem;

        instance.itemID = itemID;
        instance.itemName = itemName;
        instance.sprite = sprite;
        instance.maxItemAmount = maxItemAmount;

        return instance;
    }

    public void SetOwnership(InventoryController controller) => InventoryController = controller;
}
