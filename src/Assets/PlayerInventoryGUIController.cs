/*
 * Inventory GUI bound at start to the player's inventory list, with at-home stacking turned off.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class PlayerInventoryGUIController : InventoryGUIController
{
    protected override bool UseAtHomeStacking => false;

    protected override void Start()
    {
        SetItemsListReference(PlayerController.Instance.InventoryController.InventoryItems);

        RefreshGUI();
    }
}
