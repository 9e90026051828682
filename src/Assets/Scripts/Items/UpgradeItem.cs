/*
 * An upgrade item that is bought at home with coins, priced by how many of its kind are already
 * owned. Each owned copy unlocks the next entry of values. The purchase condition checks capacity,
 * remaining price entries and coin count. The purchase itself adds one instance and removes that
 * many coins. Like coins, a group of upgrades is saved as one primitive plus a count.
 */
using Zenvarex.Entites.Player;
using Zenvarex.Items.Interfaces;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Zenvarex/Items/Upgrade")]
public class UpgradeItem : InventoryItem, IStackableItem, IUsableItem, IOptimizedSaveableItem
{
    [SerializeField] private int[] prices;
    [SerializeField] private float[] values;

    public override InventoryItem GetInstance()
    {
        UpgradeItem instance = base.GetInstance() as UpgradeItem;
        // The instance refers to the same arrays as the preset, rather than copies of them.
        instance.prices = prices;
        instance.values = values;

        return instance;
    }

    public string GetItemStackingKey(bool atHome) => ItemID;

    public override ItemRenderData GetRenderData(int stackSize)
    {
        var data = base.GetRenderData(stackSize);
        data.RenderOrder = 1;
        // For example, two owned upgrades with a MaxItemAmount of 3 show "2/3".
        data.Number = $"{stackSize}/{MaxItemAmount}";
        return data;
    }

    void IUsableItem.ItemAtDadventureOnUse(PlayerController player)
    {
    }

    bool IUsableItem.ItemAtDadventureUseCondition(PlayerController player)
    {
        return false;
    }

    void IUsableItem.ItemAtHomeOnUse(PlayerController player)
    {
        List<InventoryItem> coins = InventoryController.GetItemsWithID("coin");
        int count = InventoryController.GetItemsWithID(ItemID).Count();
        // The count of already-owned upgrades selects the price. With prices {5, 10} and one
        // upgrade owned, the cost is 10.
        int cost = prices[count];

        // Add upgrade
        InventoryController.AddItem(GetInstance());

        // Remove coins
        for (int i = 0; i < cost; i++)
        {
            // The first cost coins in the list are removed. The condition check has already
            // ensured there are enough.
            PersistentDataManager.InventoryController.ForceDeleteItem(coins[i]);
        }

        PersistentDataManager.InventoryGUIController.RefreshGUI();
    }

    bool IUsableItem.ItemAtHomeUseCondition(PlayerController player)
    {
        // The gallery preset is checked rather than a new instance, so MaxItemAmount is enforced
        // without creating an object. An unowned item returns false.
        if (InventoryController?.CanAddItem(ItemPresetsGallery.GetItemExample(ItemID)) != true)
            return false; // Cannot add item (like if inventory is full or too many upgrades of this type are here)

        List<InventoryItem> coins = InventoryController.GetItemsWithID("coin");
        int count = InventoryController.GetItemsWithID(ItemID).Count();

        // With prices {5, 10}, owning two upgrades means there is no price left.
        if (prices.Length <= count)
            return false; // Max upgrades for this item

        int cost = prices[count];

        if (coins.Count() < cost)
            return false; // Not enough coins

        return true;
    }

    /// <summary>
    /// Returns value of the upgrade, returns 1.0f value as default behaviour / If we don't have any upgrades.
    /// </summary>
    public float GetCurrentValue()
    {
        int count = InventoryController.GetItemsWithID(ItemID).Count();
        // Owning two upgrades gives values[1]. Owning none gives 1.0, so callers can always
        // multiply by the result.
        return count > 0 ? values[count - 1] : 1.0f;
    }

    #region Optimized Save
    public PrimitiveItem ToPrimitiveItemOptimized(List<IOptimizedSaveableItem> toSave)
    {
        // All grouped upgrades share an ID, so one primitive plus "count" is enough.
        PrimitiveItem result = toSave.First().ToPrimitiveItem();
        result.IsOptimizedSave = true;

        // Additional data
        result["count"] = toSave.Count;

        return result;
    }

    public List<InventoryItem> GetInstancesUsingOptimizedPrimitive(PrimitiveItem primitive)
    {
        InventoryItem preset = GetInstanceUsingPrimitive(primitive);
        return Enumerable.Range(0, (int)primitive["count"]).Select(_ => preset.GetInstance()).ToList();
    }

    public string GetSaveOptimizingGroupingKey() => ItemID;
    #endregion

    public InventoryItem GetInstanceUsingPrimitive(PrimitiveItem primitive) => GetInstance();

    public PrimitiveItem ToPrimitiveItem()
    {
        return new PrimitiveItem(ItemID, GetType());
    }
}
