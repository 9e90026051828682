using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenvarex.BehaviorTree;
using Zenvarex.Entities.Enemies;

// One test a job of the project's job list, played through the example's level and commands
public class JobTests : LevelTest
{
    private static PersistentInventoryController Home => (PersistentInventoryController)PersistentDataManager.InventoryController;

    [Fact]
    public void StandRunAndTurn()
    {
        Assert.IsType<PlayerIdleState>(Player.CurrentState);
        Run("right 20");
        Assert.IsType<PlayerRunState>(Player.CurrentState);
        Assert.True(Player.RigidBody.position.x > 1f);
        Run("left 10");
        Assert.Equal(-1, Player.FacingDirection);
        Run("none 30");
        Assert.IsType<PlayerIdleState>(Player.CurrentState);
        Assert.Equal(0f, Player.RigidBody.velocity.x);
    }

    [Fact]
    public void JumpFallLandAndHighFallHurts()
    {
        Run("jump 1");
        Assert.IsType<PlayerJumpState>(Player.CurrentState);
        Run("none 45");
        Assert.IsType<PlayerFallingState>(Player.CurrentState);
        Run("none 40");
        Assert.IsType<PlayerIdleState>(Player.CurrentState);
        Assert.Equal(Player.MaxHealth, Player.CurrentHealth);

        PlaceAt(0f, 10f);
        Run("none 100");
        Assert.IsType<PlayerIdleState>(Player.CurrentState);
        Assert.InRange(Player.CurrentHealth, 55f, 60f); // fell 8.2, 4 of them safe, 10 a unit
    }

    [Fact]
    public void GrabLedgeHangDropAndJumpOff()
    {
        PlaceAt(-13f);
        Run("left 20", "jump 1", "left 70");
        Assert.IsType<PlayerHangingIdleState>(Player.CurrentState);
        Assert.Equal(-13.6f, Player.RigidBody.position.x, 3);
        Assert.Equal(4.2f, Player.RigidBody.position.y, 3);

        Run("drop 1");
        Assert.IsType<PlayerFallingState>(Player.CurrentState);
        Run("right 60");
        Assert.IsType<PlayerRunState>(Player.CurrentState);

        Run("left 40", "jump 1", "left 70", "jump 1");
        Assert.IsType<PlayerLedgeJumpState>(Player.CurrentState);
        Assert.True(Player.RigidBody.velocity.x > 0f && Player.RigidBody.velocity.y > 0f);
    }

    [Fact]
    public void ClimbLadderUpAndDownAndPullUpOverItsTop()
    {
        PlaceAt(23f);
        Run("right 10");
        Assert.IsType<PlayerLadderState>(Player.CurrentState);
        float y = Player.RigidBody.position.y;
        Run("right 50");
        Assert.Equal(y + 2f, Player.RigidBody.position.y, 1); // (3 - 1) * 0.5 + 1 a second
        Run("down 20");
        Assert.Equal(y + 0.8f, Player.RigidBody.position.y, 1); // (4 - 2) * 0.5 + 2 a second

        Run("right 105", "none 20");
        Assert.IsType<PlayerIdleState>(Player.CurrentState);
        Assert.Equal(7.8f, Player.RigidBody.position.y, 1);
    }

    [Fact]
    public void SwingOnHookRopeAndJumpOff()
    {
        PlaceAt(18f);
        Run("jump 1", "none 25", "jump 1");
        Assert.IsType<PlayerSwingingState>(Player.CurrentState);
        Assert.True(Player.GetComponent<DistanceJoint2D>().enabled && Player.GetComponent<LineRenderer>().enabled);

        Run("right 100");
        Assert.IsType<PlayerSwingingState>(Player.CurrentState);
        Assert.InRange(Vector2.Distance(Player.RigidBody.position, new Vector2(18f, 6.5f)), 3.9f, 4.01f);
        Assert.True(Player.RigidBody.position.x > 18.5f);

        Run("jump 1");
        Assert.False(Player.GetComponent<DistanceJoint2D>().enabled);
        Assert.True(Player.CurrentState is PlayerGrappleJumpState or PlayerFallingState);
    }

    [Fact]
    public void HungerDrainsAndFoodRestoresItCappedAtMaxima()
    {
        Run("none 100");
        Assert.Equal(98f, Player.CurrentHunger, 1);
        PlaceAt(-4f);
        Run("interact 50");
        Assert.Equal(Player.MaxHunger, Player.CurrentHunger);

        Player.ApplyDamage(50f, "Enemy");
        Player.InventoryController.AddItem(ItemPresetsGallery.GetItem("milk"));
        Run("adventure", "none 1", "inventory", "use 1");
        Assert.Equal(60f, Player.CurrentHealth, 1);
        Assert.Equal(Player.MaxHunger, Player.CurrentHunger, 1);
    }

    [Fact]
    public void DeathSendsItemsHomeSavesAndLoadsScene0()
    {
        var deadPlayer = Player;
        Player.InventoryController.AddItem(ItemPresetsGallery.GetItem("cheese"));
        Player.ApplyDamage(1000f, "Enemy");
        Run("none 10");
        Assert.IsType<PlayerDeathState>(deadPlayer.CurrentState);

        Run("none 45");
        Assert.NotSame(deadPlayer, Player);
        Assert.Equal(0.2f * 3f, ((CheeseItem)Home.GetItemsWithID("cheese").Single()).CurrentValue, 3);
        Assert.Contains("cheese", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.oomsave")));
    }

    [Fact]
    public void MilkCowLightFireAndSleepInTent()
    {
        Run("adventure");
        PlaceAt(3f);
        Transform cow = Find<CattleController>("Cow").transform;
        Assert.True(cow.GetChild(1).GetComponent<Image>().enabled);
        Run("interact 30");
        Assert.True(cow.GetChild(0).gameObject.activeSelf);
        Assert.InRange(cow.GetChild(0).GetComponent<Slider>().value, 30f, 50f);
        Run("interact 60");
        Assert.Equal(new[] { "milk" }, Ids(Player.InventoryController));

        Player.InventoryController.AddItem(ItemPresetsGallery.GetItem("herb"));
        PlaceAt(6f);
        Run("interact 60");
        var campfire = Find<CampfireController>("Campfire");
        Assert.True(campfire.IsFired);
        Assert.Equal(new[] { "cheese" }, Ids(Player.InventoryController));
        Assert.Equal(3f * 1.5f, ((CheeseItem)Player.InventoryController.InventoryItems[0]).CurrentValue, 3);

        PlaceAt(9f);
        Run("interact 55");
        Assert.IsType<PlayerSleepingState>(Player.CurrentState);
        Run("none 50");
        Assert.IsType<PlayerIdleState>(Player.CurrentState);
        Assert.False(campfire.IsFired);
        Assert.Equal(1f, LevelManager.Instance.DayCycleTime);
        Assert.Equal(new[] { "Transition", "End" }, LevelManager.Instance.CrossfadeAnimator.Triggers);
    }

    [Fact]
    public void RandomizerSpawnsOneOfItsPrefabs()
    {
        Transform randomizer = Find<InteractableElementRandomizer>("Randomizer").transform;
        Assert.Equal(1, randomizer.childCount);
        Assert.Contains(randomizer.GetChild(0).name, new[] { "BerryBushPrefab", "ShedPrefab" });
        Assert.NotNull(randomizer.GetChild(0).GetComponent<InteractableElement>());
    }

    [Fact]
    public void InventoryAddsWithinMaxDeletesFindsAndMarksPickups()
    {
        var inventory = Player.InventoryController;
        var milks = Enumerable.Range(0, 4).Select(_ => ItemPresetsGallery.GetItem("milk")).ToArray();
        Assert.Equal(new[] { true, true, true, false }, milks.Select(inventory.AddItem).ToArray());
        Assert.True(inventory.DeleteItem(milks[0]));
        Assert.False(inventory.DeleteItem(milks[0]));
        Assert.Equal(milks[1..3], inventory.GetItemsWithID("milk"));

        Transform markers = Find<Transform>("PickupMarkers");
        Assert.Equal(3, markers.childCount);
        Assert.Equal("milk", markers.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        markers.GetChild(0).GetComponent<ItemPickupMarkerText>().OnAnimationEnd(); // its animation's event
        Assert.Equal(2, markers.childCount);
    }

    [Fact]
    public void UseItemsOnAdventureAndAtHome()
    {
        Home.ForceAddItem(ItemPresetsGallery.GetItem("cheese"));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("coin"));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("coin"));
        Run("inventory", "use 1"); // sells the cheese for ceil(3) coins
        Assert.Equal(5, Home.GetItemsWithID("coin").Count);
        Run("use 1"); // buys the second sack upgrade for 5
        Assert.Equal(2, Home.GetItemsWithID("sackUpgrade").Count);
        Assert.Empty(Home.GetItemsWithID("coin"));

        Player.ApplyDamage(50f, "Enemy");
        Player.InventoryController.AddItem(ItemPresetsGallery.GetItem("cheese"));
        Run("adventure", "none 1", "inventory", "use 1");
        Assert.Equal(70f, Player.CurrentHealth, 1);
        Player.InventoryController.AddItem(ItemPresetsGallery.GetItem("cheese"));
        Run("camp", "inventory", "inventory", "use 1");
        Assert.Empty(Player.InventoryController.InventoryItems);
        Assert.Single(Home.GetItemsWithID("cheese"));
    }

    [Fact]
    public void CheeseSpoilsAfterItsSectionsAndStacksApartOnAdventure()
    {
        Run("adventure", "none 1");
        var spoiling = ItemPresetsGallery.GetItem("cheese");
        Player.InventoryController.AddItem(spoiling);
        Run("section");
        Player.InventoryController.AddItem(ItemPresetsGallery.GetItem("cheese"));
        Run("section", "inventory");
        Assert.Equal(3f * 0.5f, ((CheeseItem)spoiling).CurrentValue, 3);
        Assert.EndsWith("adventure inventory: cheese, cheese", Commands.Status());

        Player.ApplyDamage(50f, "Enemy");
        Run("use 1");
        Assert.Equal(54f, Player.CurrentHealth, 1); // 20 health cut to a fifth
    }

    [Fact]
    public void HomeInventoryIsSavedOnQuitAndLoadedAtStart()
    {
        Assert.Equal(new[] { "sackUpgrade", "amuletUpgrade" }, Ids(Home));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("cheese"));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("coin"));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("coin"));
        Host.Quit();
        string json = File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.oomsave"));
        Assert.Contains("\"count\"", json);

        Host.Reset();
        Commands.Start();
        Assert.Equal(new[] { "cheese", "sackUpgrade", "amuletUpgrade", "coin", "coin" }, Ids(Home));
        Assert.Equal(3f, ((CheeseItem)Home.InventoryItems[0]).CurrentValue);
    }

    [Fact]
    public void InventoryGUIShowsOneSlotAStackInRenderOrder()
    {
        for (int i = 0; i < 1500; i++)
            Home.ForceAddItem(ItemPresetsGallery.GetItem("coin"));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("secondChanceAmulet"));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("cheese"));
        Home.ForceAddItem(ItemPresetsGallery.GetItem("cheese"));
        Run("inventory");
        Assert.EndsWith("home inventory: cheese 2, sackUpgrade 1/3, amuletUpgrade 1/2, secondChanceAmulet 1, coin 1.5K", Commands.Status());

        Run("adventure", "none 1");
        Assert.False(Level.HomeGUI.IsInventoryOpen || Level.PlayerGUI.IsInventoryOpen);
        Run("inventory");
        Assert.True(Level.PlayerGUI.IsInventoryOpen);
    }

    [Fact]
    public void IsAliveNodeSucceedsWhileEnemyHasHealth()
    {
        var enemy = new GameObject("Enemy").AddComponent<EnemyController>();
        var node = new IsAliveNode(enemy);
        Assert.Equal(NodeStatus.Success, node.Evaluate());
        enemy.CurrentHealth = 0f;
        Assert.Equal(NodeStatus.Failure, node.Evaluate());
    }
}
