/*
 * Extends the player's inventory with handlers for campfire use, player death and section
 * traversal, which convert, send or age items. Its forced add also spawns a pickup text showing
 * the item's name, including for cheese made at the campfire.
 */
using System.Collections.Generic;
using System.Linq;
using Zenvarex.Entites.Player;
using Zenvarex.Items.Interfaces;
using UnityEngine;

public class PlayerInventoryController : InventoryController
{
    [Header("Item pickup marker text")]
    [SerializeField] private Transform markerTextRoot;
    [SerializeField] private GameObject markerTextPrefab;

    public void OnCampfireUse()
    {
        // This query is lazy and is read twice, once to make cheese and once to list the milk for
        // deletion, both before any item is removed.
        IEnumerable<ICheeseTransformable> milkItems = inventoryItems
            .Where(item => item is ICheeseTransformable transformable && transformable.CanBeTransformedIntoCheese)
            .Select(item => (ICheeseTransformable)item);

        List<CheeseItem> cheeseItems = milkItems
            .Select(milk => milk.GetCheese()).ToList();

        // ToList snapshots the items first, so deleting them does not change the collection being
        // enumerated.
        milkItems.ToList().ForEach(milk => DeleteItem((InventoryItem)milk));

        float cheeseValueMultiplier = 1f;

        IEnumerable<InventoryItem> herbItems = inventoryItems.Where(item => item is ICheeseEnhancer);

        // The multiplier starts at 1 and each enhancer adds its value: herbs of 0.5 and 0.25 give
        // 1.75 for every cheese made here.
        herbItems.ToList().ForEach(herb => cheeseValueMultiplier += ((ICheeseEnhancer)herb).CheeseValueMultiplier);

        herbItems.ToList().ForEach(herb => DeleteItem(herb));

        cheeseItems.ForEach(cheese =>
        {
            cheese.ValueMultiplier = cheeseValueMultiplier;

            ForceAddItem(cheese);
        });

        PlayerController.Instance.InventoryGUIController.RefreshGUI();
    }

    public void OnPlayerDeath()
    {
        inventoryItems
            .Where(item => item is ISendableItem sendableItem && sendableItem.CanSendToHomeOnDeath)
            .Select(item => item as ISendableItem)
            .ToList()
            .ForEach(sendableItem => sendableItem.TrySendToHomeOnDeath());

        // Saving after the send attempts makes the file reflect the persistent inventory as they
        // leave it.
        PersistentDataManager.Instance.Save();
    }

    public void OnSectionTraversed()
    {
        inventoryItems
            .Where(item => item is ISpoilableItem)
            .Select(item => item as ISpoilableItem)
            .ToList()
            .ForEach(spoilableItem => spoilableItem.OnSectionTraversed());

        PlayerController.Instance.InventoryGUIController.RefreshGUI();
    }

    public override void ForceAddItem(InventoryItem item)
    {
        base.ForceAddItem(item);

        ItemPickupMarkerText.Spawn(item.ItemName, markerTextPrefab, markerTextRoot);
    }
}
