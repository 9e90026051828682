/*
 * Capability interfaces that an InventoryItem can implement. Inventory code tests items for them,
 * as InventoryGUIController does with IStackableItem. IUsableItem's default methods check a
 * condition before applying the use, with separate pairs for adventure and home.
 */
using System.Collections.Generic;
using Zenvarex.Entites.Player;

namespace Zenvarex.Items.Interfaces
{
    public interface ISaveableItem
    {
        PrimitiveItem ToPrimitiveItem();
        InventoryItem GetInstanceUsingPrimitive(PrimitiveItem primitive);
    }

    // Saved as one primitive per group of items with the same key
    public interface IOptimizedSaveableItem : ISaveableItem
    {
        /// <summary>
        /// Items returning equal keys are passed together to ToPrimitiveItemOptimized.
        /// GetInstancesUsingOptimizedPrimitive turns one primitive back into a list of items.
        /// </summary>
        string GetSaveOptimizingGroupingKey();
        PrimitiveItem ToPrimitiveItemOptimized(List<IOptimizedSaveableItem> toSave);
        List<InventoryItem> GetInstancesUsingOptimizedPrimitive(PrimitiveItem primitive);
    }

    public interface ISendableItem
    {
        bool CanSendToHome { get; }
        bool CanSendToHomeOnDeath { get; }
        bool TrySendToHome();
        bool TrySendToHomeOnDeath();
    }

    public interface ISpoilableItem
    {
        void OnSectionTraversed();
    }

    public interface IStackableItem
    {
        /// <summary>
        /// InventoryGUIController passes its UseAtHomeStacking. Items returning equal keys share
        /// one slot.
        /// </summary>
        string GetItemStackingKey(bool atHome);
    }

    public interface IUsableItem
    {
        bool ItemAtDadventureUseCondition(PlayerController player);
        void ItemAtDadventureOnUse(PlayerController player);
        bool ItemAtHomeUseCondition(PlayerController player);
        void ItemAtHomeOnUse(PlayerController player);

        /// <summary>
        /// These default bodies are reached only through an IUsableItem-typed reference.
        /// </summary>
        void UseItemAtDadventure(PlayerController player)
        {
            if (ItemAtDadventureUseCondition(player))
                ItemAtDadventureOnUse(player);
        }

        void UseItemAtHome(PlayerController player)
        {
            if (ItemAtHomeUseCondition(player))
                ItemAtHomeOnUse(player);
        }
    }

    public interface ICheeseTransformable
    {
        bool CanBeTransformedIntoCheese { get; }
        CheeseItem GetCheese();
    }

    public interface ICheeseEnhancer
    {
        float CheeseValueMultiplier { get; }
    }
}
