/*
 * A milk item that can be drunk during a dadventure but never at home. It can also name the cheese
 * it turns into. GetInstance copies every milk field so that clones keep those settings. The
 * cheese is obtained as a fresh instance from the preset gallery, looked up by the stored cheese
 * ID.
 */
using Zenvarex.Entites.Player;
using Zenvarex.Items.Interfaces;
using UnityEngine;

[CreateAssetMenu(menuName = "Zenvarex/Items/Milk")]
public class MilkItem : InventoryItem, ICheeseTransformable, IStackableItem, IUsableItem
{
    [Header("Milk")]
    [SerializeField] private bool canBeTransformedIntoCheese = true;
    [SerializeField] private string cheeseMadeFromThis;
    [SerializeField] private bool canUse = true;
    [SerializeField] private float restoresHunger;
    [SerializeField] private float restoresHealth;
    public bool CanBeTransformedIntoCheese => canBeTransformedIntoCheese;

    public override InventoryItem GetInstance()
    {
        MilkItem instance = base.GetInstance() as MilkItem;
        instance.canBeTransformedIntoCheese = canBeTransformedIntoCheese;
        instance.cheeseMadeFromThis = cheeseMadeFromThis;
        instance.restoresHunger = restoresHunger;
        instance.restoresHealth = restoresHealth;
        instance.canUse = canUse;

        return instance;
    }
    
    public CheeseItem GetCheese()
    {
        // Returns null when transformation is disabled, so callers must check for it.
        if (!canBeTransformedIntoCheese)
            return null;

        // The dictionary lookup throws if no preset has this ID.
        return ItemPresetsGallery.GetItem(cheeseMadeFromThis) as CheeseItem;
    }

    public string GetItemStackingKey(bool atHome) => ItemID;

    #region Usable
    bool IUsableItem.ItemAtDadventureUseCondition(PlayerController player)
    {
        if (!canUse)
            return false;

        if (player.CurrentState is PlayerDeathState)
            return false;

        return true;
    }

    void IUsableItem.ItemAtDadventureOnUse(PlayerController player)
    {
        player.AddHunger(restoresHunger);
        player.ApplyHeal(restoresHealth);

        // The milk is removed through whichever inventory currently owns it.
        InventoryController.DeleteItem(this);

        PlayerController.Instance.InventoryGUIController.RefreshGUI();
    }

    /// <summary>
    /// Returning false means milk can never be used at home, so the empty handler below is not
    /// reached through this condition.
    /// </summary>
    bool IUsableItem.ItemAtHomeUseCondition(PlayerController player) => false;
    void IUsableItem.ItemAtHomeOnUse(PlayerController player) { }
    #endregion
}
