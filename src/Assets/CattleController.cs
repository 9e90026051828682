/*
 * Gives the player one milk item per completed interaction, up to maxMilkCount times. It narrows
 * the base element's conditions in two ways: the element deactivates once the limit is reached,
 * and a player is only picked up when the inventory could accept the milk.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class CattleController : InteractableElement
{
    [Header("Cattle")]
    [SerializeField] private int maxMilkCount;
    [SerializeField] private string milkItem;

    private int timesMilked = 0;

    protected override bool ElementActiveCondition()
    {
        if (!base.ElementActiveCondition())
            return false;

        if (timesMilked >= maxMilkCount)
            return false;

        return true;
    }

    protected override void OnInteraction(PlayerController player)
    {
        bool added = player.InventoryController.AddItem(ItemPresetsGallery.GetItem(milkItem));

        // Only a successful add counts toward the limit, so a refused add does not use up a
        // milking, while the GUI is still refreshed.
        if (added)
            timesMilked++;

        player.InventoryGUIController.RefreshGUI();
    }

    protected override bool ProcessedPlayerCondition(PlayerController player)
    {
        if (!base.ProcessedPlayerCondition(player))
            return false;

        return true;
    }

    protected override bool SearchPlayerCondition(PlayerController player)
    {
        if (!base.SearchPlayerCondition(player))
            return false;

        if (!player.InventoryController.CanAddItem(ItemPresetsGallery.GetItemExample(milkItem)))
            return false;

        return true;
    }
}
