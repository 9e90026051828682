/*
 * A coin item that stacks by ID and shortens large counts to K or M. Its optimized save collapses
 * a group of coins into one primitive that holds a "count" value. On load, that primitive is
 * expanded back into that many separate coin instances.
 */
using Zenvarex.Items.Interfaces;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Zenvarex/Items/Coin")]
public class CoinItem : InventoryItem, IStackableItem, IOptimizedSaveableItem
{
    public string GetItemStackingKey(bool atHome) => ItemID;

    public override ItemRenderData GetRenderData(int stackSize)
    {
        var data = base.GetRenderData(stackSize);
        data.RenderOrder = 3;

        // The result is cut to three characters: 1,500,000 becomes "1.5M" and 1,500 becomes
        // "1.5K". Below 1,000, the base number is kept, which is blank for one coin.
        if (stackSize >= 1_000_000)
        {
            string value = (stackSize / 1_000_000f).ToString();
            data.Number = value[..Mathf.Min(3, value.Length)] + "M";
        }
        else if (stackSize >= 1_000)
        {
            string value = (stackSize / 1_000f).ToString();
            data.Number = value[..Mathf.Min(3, value.Length)] + "K";
        }

        return data;
    }

    public PrimitiveItem ToPrimitiveItem()
    {
        return new PrimitiveItem(ItemID, GetType());
    }

    public InventoryItem GetInstanceUsingPrimitive(PrimitiveItem primitive) => GetInstance();


    #region Optimized Save
    public PrimitiveItem ToPrimitiveItemOptimized(List<IOptimizedSaveableItem> toSave)
    {
        // Only the first coin is serialized, since all coins in the group share an ID. The group
        // size is stored as an int under "count".
        PrimitiveItem result = toSave.First().ToPrimitiveItem();
        result.IsOptimizedSave = true;

        // Additional data
        result["count"] = toSave.Count;

        return result;
    }

    public List<InventoryItem> GetInstancesUsingOptimizedPrimitive(PrimitiveItem primitive)
    {
        InventoryItem preset = GetInstanceUsingPrimitive(primitive);
        // One preset is built, and then "count" independent copies are made from it.
        return Enumerable.Range(0, (int)primitive["count"]).Select(_ => preset.GetInstance()).ToList();
    }

    public string GetSaveOptimizingGroupingKey() => ItemID;
    #endregion
}
