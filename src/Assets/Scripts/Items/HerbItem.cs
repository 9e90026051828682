/*
 * A herb item that exposes a cheese value multiplier, which defaults to 1. Its GetInstance
 * override carries the multiplier over to each new copy.
 */
using Zenvarex.Items.Interfaces;
using UnityEngine;

[CreateAssetMenu(menuName = "Zenvarex/Items/Herb")]
public class HerbItem : InventoryItem, ICheeseEnhancer
{
    [SerializeField] private float cheeseValueMultiplier = 1f;

    public float CheeseValueMultiplier => cheeseValueMultiplier;

    public override InventoryItem GetInstance()
    {
        HerbItem instance = base.GetInstance() as HerbItem;
        instance.cheeseValueMultiplier = cheeseValueMultiplier;

        return instance;
    }
}
