/*
 * A cheese item that is eaten, sent home, spoiled, saved and stacked. The copy-in-GetInstance, the
 * primitive round trip and the stacking key have to agree on the same state fields. Traversing
 * sections counts toward spoiling, and spoiling scales value, healing and hunger once. Sending
 * home deletes the cheese from its current owner before force-adding it to the persistent
 * inventory, which also makes that inventory its new owner. At home, using it turns it into
 * ceil(CurrentValue) coins.
 */
using Zenvarex.Entites.Player;
using Zenvarex.Items.Interfaces;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Zenvarex/Items/Cheese")]
public class CheeseItem : InventoryItem, ISendableItem, ISaveableItem, ISpoilableItem, IStackableItem, IUsableItem
{
    // Value of the item at the time the cheese section was traversed. 1 is the value of cheese base.
    [Header("Cheese")]
    [SerializeField] private float standardValue;
    /// <summary>
    /// Applied to ValueMultiplier when the cheese is sent home on death, before the sack upgrade
    /// factor.
    /// </summary>
    [SerializeField] private float onDeathValueMultiplier = 0.2f;
    [SerializeField] private float onSpoilValueMultiplier = 0.5f;
    [SerializeField] private float onSpoilHealthMultiplier = 0.2f;
    [SerializeField] private float onSpoilHungerMultiplier = 0.2f;

    // Can use it while in Home and in dadventure
    [SerializeField] private bool canUse = true;
    [SerializeField] private float restoresHunger;
    [SerializeField] private float restoresHealth;
    /// <summary>
    /// The cheese spoils as soon as traversedSections reaches this count. With the default of 1,
    /// the first traversal spoils it.
    /// </summary>
    [SerializeField] private int maxSectionsToSpoil = 1;
    [SerializeField] private bool canSendToHome = true;
    [SerializeField] private bool canSendToHomeOnDeath = true;

    [HideInInspector] public float
        ValueMultiplier = 1f; // Value modificator that affects thing like milk, upgrades etc., current formula: ValueMultiplier * standardValue

    /// <summary>
    /// Runtime state. It is copied by GetInstance and written out by ToPrimitiveItem, so a clone or
    /// a reload keeps its spoil progress.
    /// </summary>
    private int traversedSections = 0;
    private bool isSpoiled = false;
    public bool CanSendToHome => canSendToHome;
    public bool CanSendToHomeOnDeath => canSendToHomeOnDeath;
    /// <summary>
    /// For example, a standardValue of 10 with a multiplier of 0.5 after spoiling gives 5.
    /// </summary>
    public float CurrentValue => ValueMultiplier * standardValue;

    public override InventoryItem GetInstance()
    {
        // The base copies the shared fields. Every cheese-specific field, including the runtime
        // state, is copied below so the clone matches this object exactly.
        CheeseItem instance = base.GetInstance() as CheeseItem;

        instance.standardValue = standardValue;

        instance.onDeathValueMultiplier = onDeathValueMultiplier;
        instance.onSpoilValueMultiplier = onSpoilValueMultiplier;
        instance.onSpoilHealthMultiplier = onSpoilHealthMultiplier;
        instance.onSpoilHungerMultiplier = onSpoilHungerMultiplier;

        instance.canUse = canUse;

        instance.restoresHunger = restoresHunger;
        instance.restoresHealth = restoresHealth;
        instance.maxSectionsToSpoil = maxSectionsToSpoil;
        instance.canSendToHome = canSendToHome;
        instance.canSendToHomeOnDeath = canSendToHomeOnDeath;

        instance.ValueMultiplier = ValueMultiplier;
        instance.traversedSections = traversedSections;
        instance.isSpoiled = isSpoiled;

        return instance;
    }

    public bool TrySendToHome()
    {
        if (!canSendToHome)
            return false;

        // The delete goes through the current owner. If the cheese is not in that inventory,
        // nothing is moved.
        if (!InventoryController.DeleteItem(this))
            return false;
        PersistentDataManager.InventoryController.ForceAddItem(this);

        PlayerController.Instance.InventoryGUIController.RefreshGUI();

        return true;
    }

    public bool TrySendToHomeOnDeath()
    {
        if (!canSendToHomeOnDeath)
            return false;

        if (!InventoryController.DeleteItem(this))
            return false;

        // Example: a multiplier of 1 times 0.2 gives 0.2. With a sack upgrade value of 1.5, that
        // becomes 0.3.
        ValueMultiplier *= onDeathValueMultiplier;
        ValueMultiplier *= (PersistentDataManager.InventoryController
            .GetItemsWithID("sackUpgrade")
            .FirstOrDefault() as UpgradeItem).GetCurrentValue();

        PersistentDataManager.InventoryController.ForceAddItem(this);

        PlayerController.Instance.InventoryGUIController.RefreshGUI();

        return true;
    }

    public void OnSectionTraversed()
    {
        // The isSpoiled guard keeps the spoil multipliers from being applied more than once.
        if (!isSpoiled)
        {
            traversedSections += 1;

            if (traversedSections >= maxSectionsToSpoil)
                OnItemSpoil();
        }
    }

    public virtual void OnItemSpoil()
    {
        isSpoiled = true;

        // With the default multipliers, the value halves and healing and hunger restore drop to a
        // fifth.
        ValueMultiplier *= onSpoilValueMultiplier;
        restoresHealth *= onSpoilHealthMultiplier;
        restoresHunger *= onSpoilHungerMultiplier;
    }

    public virtual PrimitiveItem ToPrimitiveItem()
    {
        // The keys and value types written here must match the casts in GetInstanceUsingPrimitive.
        // ValueMultiplier is a float, isSpoiled a bool and traversedSections an int.
        return new PrimitiveItem(ItemID, GetType())
        {
            ["valueMultiplier"] = ValueMultiplier,
            ["isSpoiled"] = isSpoiled,
            ["traversedSections"] = traversedSections,
        };
    }

    public virtual InventoryItem GetInstanceUsingPrimitive(PrimitiveItem primitive)
    {
        // GetInstance copies the preset's fields, and then the saved state overrides the runtime
        // values.
        CheeseItem instance = GetInstance() as CheeseItem;

        instance.ValueMultiplier = (float)primitive["valueMultiplier"];
        instance.isSpoiled = (bool)primitive["isSpoiled"];
        instance.traversedSections = (int)primitive["traversedSections"];

        return instance;
    }

    public string GetItemStackingKey(bool atHome)
    {
        if (atHome)
            return ItemID;
        else
            return ItemID + isSpoiled.ToString(); // Different IDs are used to prevent stacking spoiled and unspoiled cheese together
    }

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
        // At camp, using the cheese sends it home instead of eating it.
        if (PlayerController.Instance.IsAtCamp)
        {
            TrySendToHome();
        }
        else
        {
            player.AddHunger(restoresHunger);
            player.ApplyHeal(restoresHealth);
            InventoryController.DeleteItem(this);
        }

        PlayerController.Instance.InventoryGUIController.RefreshGUI();
    }

    bool IUsableItem.ItemAtHomeUseCondition(PlayerController player)
    {
        return true;
    }

    void IUsableItem.ItemAtHomeOnUse(PlayerController player)
    {
        // CeilToInt rounds up, so a CurrentValue of 2.1 yields 3 coins.
        for (int i = 0; i < Mathf.CeilToInt(CurrentValue); i++)
        {
            PersistentDataManager.InventoryController.ForceAddItem(ItemPresetsGallery.GetItem("coin"));
        }

        InventoryController.DeleteItem(this);
        PersistentDataManager.InventoryGUIController.RefreshGUI();
    }
    #endregion
}
