/*
 * Shows the persistent inventory with at-home stacking, and registers itself with
 * PersistentDataManager at start so that loads can refresh it.
 */
using UnityEngine;

public class PersistentInventoryGUIController : InventoryGUIController
{
    protected override bool UseAtHomeStacking => true;

    protected override void Start()
    {
        SetItemsListReference(PersistentDataManager.InventoryController.InventoryItems);

        PersistentDataManager.Instance.SetGUIController(this);

        RefreshGUI();
    }
}
