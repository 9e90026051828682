/*
 * Toggles the player and persistent inventory windows from one button, depending on whether a
 * dadventure is running. Both windows start closed, and both close once when a dadventure is first
 * detected.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class InventoryButtonController : MonoBehaviour
{
    [SerializeField] private InventoryGUIController playerGUIInventory;
    [SerializeField] private InventoryGUIController persistentGUIInventory;
    private bool dadventureInitialised;

    void Start()
    {
        // Close both inventories
        playerGUIInventory.Close();
        persistentGUIInventory.Close();
    }

    void Update()
    {
        // This is a one-shot check. After the first frame that is mid-dadventure, Update does
        // nothing.
        if (dadventureInitialised)
            return;

        if (!PlayerController.Instance.IsMidDadventure)
            return;

        dadventureInitialised = true;

        // Close persistent inventory when starting dadventure
        persistentGUIInventory.Close();
        playerGUIInventory.Close();
    }

    public void OnClick()
    {
        // During a dadventure, the button controls the player inventory, and otherwise the
        // persistent one.
        var guiController = PlayerController.Instance.IsMidDadventure ? playerGUIInventory : persistentGUIInventory;

        if (guiController.IsInventoryOpen)
            guiController.Close();
        else
            guiController.Open();
    }
}
