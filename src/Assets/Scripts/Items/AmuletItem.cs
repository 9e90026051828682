/*
 * An amulet item that saves and restores only its ID and type, and is drawn at render order 2. Its
 * count is always shown, including for a single amulet.
 */
using Zenvarex.Items.Interfaces;
using UnityEngine;

[CreateAssetMenu(menuName = "Zenvarex/Items/Amulet")]
public class AmuletItem : InventoryItem, ISaveableItem
{
    public InventoryItem GetInstanceUsingPrimitive(PrimitiveItem primitive) => GetInstance();

    public PrimitiveItem ToPrimitiveItem()
    {
        return new PrimitiveItem(ItemID, GetType());
    }

    public override ItemRenderData GetRenderData(int stackSize)
    {
        var data = base.GetRenderData(stackSize);
        data.RenderOrder = 2;
        data.Number = stackSize.ToString();
        return data;
    }
}
