using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using Zenvarex.Items.Interfaces;

// The rules, branches and error paths that the jobs rest on
public class RuleTests : LevelTest
{
    private static InventoryItem Item(string id) => ItemPresetsGallery.GetItem(id);

    [Fact]
    public void MaxItemAmountCountsPerIdAndZeroMeansNoLimit()
    {
        var inventory = Player.InventoryController;
        Assert.All(Enumerable.Range(0, 3), _ => Assert.True(inventory.AddItem(Item("milk"))));
        Assert.False(inventory.CanAddItem(Item("milk")));
        Assert.True(inventory.CanAddItem(Item("herb")));
        Assert.All(Enumerable.Range(0, 10), _ => Assert.True(inventory.AddItem(Item("cheese"))));
    }

    [Fact]
    public void PrimitiveItemKeepsTypedKeysAndRefusesOtherTypes()
    {
        var primitive = new PrimitiveItem("cheese", typeof(CheeseItem)) { ["count"] = 1, ["isSpoiled"] = true, ["name"] = "a", ["valueMultiplier"] = 0.5f };
        primitive["count"] = 2;
        Assert.Equal(new object[] { 2, true, "a", 0.5f, null }, new[] { "count", "isSpoiled", "name", "valueMultiplier", "missing" }.Select(key => primitive[key]));
        var error = Assert.Throws<Exception>(() => primitive["value"] = 1.5);
        Assert.Contains("Double", error.Message);
    }

    [Fact]
    public void CoinNumbersShortenToThousandsAndMillions()
    {
        var coin = Item("coin");
        Assert.Equal(new[] { " ", "999", "1.5K", "1.2M", "2M" }, new[] { 1, 999, 1500, 1_234_567, 2_000_000 }.Select(n => coin.GetRenderData(n).Number));
    }

    [Fact]
    public void SpoiledCheeseStacksApartOnlyOnTheAdventure()
    {
        var fresh = (IStackableItem)Item("cheese");
        var spoiled = (CheeseItem)Item("cheese");
        spoiled.OnItemSpoil();
        Assert.Equal(fresh.GetItemStackingKey(true), spoiled.GetItemStackingKey(true));
        Assert.NotEqual(fresh.GetItemStackingKey(false), spoiled.GetItemStackingKey(false));
    }

    [Fact]
    public void UpgradeIsNotBoughtWithoutEnoughCoinsNorPastItsLast()
    {
        var home = PersistentDataManager.InventoryController;
        var upgrade = (IUsableItem)home.GetItemsWithID("amuletUpgrade").Single();
        for (int i = 0; i < 7; i++)
            home.ForceAddItem(Item("coin"));
        upgrade.UseItemAtHome(Player);
        Assert.Single(home.GetItemsWithID("amuletUpgrade"));

        home.ForceAddItem(Item("coin"));
        upgrade.UseItemAtHome(Player);
        Assert.Equal(2, home.GetItemsWithID("amuletUpgrade").Count);
        Assert.Empty(home.GetItemsWithID("coin"));

        for (int i = 0; i < 20; i++)
            home.ForceAddItem(Item("coin"));
        Assert.False(upgrade.ItemAtHomeUseCondition(Player));
    }

    [Theory]
    [InlineData("Enemy", 0)]
    [InlineData("Hunger", 1)]
    public void InteractionStopsOnHurtOnlyFromSourcesNotAllowed(string source, int milked)
    {
        PlaceAt(3f);
        Player.InputController.SetInteractionInput(new InputAction.CallbackContext(InputActionPhase.Started, 1f));
        Host.Frames(20);
        Player.ApplyDamage(1f, source);
        Host.Frames(40);
        Assert.Equal(milked, Player.InventoryController.GetItemsWithID("milk").Count);
    }

    [Fact]
    public void CowGivesMilkUpToItsCountAndOnlyWithRoom()
    {
        PlaceAt(3f);
        Player.InventoryController.AddItem(Item("milk"));
        Player.InventoryController.AddItem(Item("milk"));
        Run("interact 60", "interact 60");
        Assert.Equal(3, Player.InventoryController.GetItemsWithID("milk").Count);

        Player.InventoryController.DeleteItem(Player.InventoryController.InventoryItems[0]);
        Run("interact 60", "interact 60");
        Assert.Equal(3, Player.InventoryController.GetItemsWithID("milk").Count); // milked twice in all
    }

    [Fact]
    public void ButtonBufferCountsRecentPressesAndExpiresOnUse()
    {
        var button = new PlayerInputController.ButtonInputInfo(float.NegativeInfinity);
        Assert.False(button.ActivatedInBuffor(0.1f, false));
        button.OnStarted();
        button.OnLateUpdate();
        Host.Frames(4);
        Assert.True(button.ActivatedInBuffor(0.1f, false));
        Host.Frames(2);
        Assert.False(button.ActivatedInBuffor(0.1f, false));

        button.OnStarted();
        Assert.True(button.ActivatedInBuffor(0f, true));
        Assert.False(button.ActivatedInBuffor(0f, true));
        button.OnCanceled();
        Assert.False(button.ActiveNow);
        Assert.True(button.CancelledInBuffor(0f, true));
        Assert.False(button.CancelledInBuffor(0f, true));
    }

    [Fact]
    public void LadderIsLeftAtItsFootOrByJumpingOff()
    {
        PlaceAt(23f);
        Run("right 10", "left 5");
        Assert.IsType<PlayerRunState>(Player.CurrentState);
        Assert.Equal(-1, Player.FacingDirection);

        Run("right 15", "right 30", "jump 1");
        Assert.IsType<PlayerLedgeJumpState>(Player.CurrentState);
        Assert.True(Player.RigidBody.velocity.x < 0f);

        Run("none 60", "right 40");
        Assert.IsType<PlayerLadderState>(Player.CurrentState);
        float y = Player.RigidBody.position.y;
        Player.ApplyDamage(1000f, "Enemy");
        Run("none 10");
        Assert.IsType<PlayerDeathState>(Player.CurrentState);
        Assert.True(Player.RigidBody.position.y < y - 0.1f); // dying on a ladder, the player falls
    }

    [Fact]
    public void SecondChanceAmuletIsUsedUpAndHealsInsteadOfDeath()
    {
        Player.InventoryController.AddItem(Item("secondChanceAmulet"));
        Player.ApplyDamage(1000f, "Enemy");
        Run("none 2");
        Assert.IsType<PlayerIdleState>(Player.CurrentState);
        Assert.Equal(50f, Player.CurrentHealth, 1); // amuletUpgrade's first value, 0.5 of max health
        Assert.Empty(Player.InventoryController.InventoryItems);

        var upgrade = (UpgradeItem)Item("sackUpgrade");
        Player.InventoryController.ForceAddItem(upgrade);
        Player.InventoryController.DeleteItem(upgrade);
        Assert.Equal(1f, upgrade.GetCurrentValue()); // no upgrade held: the default value
    }
}
