/*
 * Builds the test level inside Host.BuildScene: colliders on the ground layer, a ladder tilemap, a
 * hook point, an item gallery, the inventory GUIs, the persistent data manager, the player and
 * interactable elements. Chained Set calls fill serialized fields by name. Several of those fields
 * hold item IDs as strings, so an ID given to Item must match the strings passed to the milk, the
 * cow and the persistent manager. The static fields keep the objects that Commands drives.
 */
using System;
using System.Reflection;
using Rumi.Environment.Tilemap;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Zenvarex.Entites.Player;

// The host's part: builds the level in code as its scene would hold it, setting the serialized fields the scripts read.
public static class Level
{
    /// <summary>
    /// Every collider the player's world checks should see goes on this layer, and the player's
    /// mask is built from it.
    /// </summary>
    public const int GroundLayer = 6;

    public static PlayerController Player;
    public static InventoryButtonController InventoryButton;
    public static InventoryGUIController PlayerGUI, HomeGUI;
    public static Transform PlayerSlots, HomeSlots;

    public static void Build() => Host.BuildScene(() =>
    {
        // The ground spans x -20 to 40 and y -1 to 1. The wall spans x -16 to -14 and y 1 to 5, so
        // it stands on the ground.
        Solid("Ground", new Vector2(10f, 0f), new Vector2(60f, 2f));
        Solid("Wall", new Vector2(-15f, 3f), new Vector2(2f, 4f));

        // The ladder is kept on the ground layer so that the ladder raycasts in PlayerState, which
        // use the player's ground mask, hit its TilemapCollider2D.
        GameObject ladder = Make("Ladder", new Vector2(24f, 1f));
        ladder.layer = GroundLayer;
        Tilemap tilemap = ladder.AddComponent<Tilemap>();
        ClimbableBlock ladderTile = ScriptableObject.CreateInstance<ClimbableBlock>();
        for (int y = 0; y < 6; y++)
            tilemap.SetTile(new Vector3Int(0, y, 0), ladderTile);
        ladder.AddComponent<TilemapCollider2D>();

        GameObject hook = Make("HookPoint", new Vector2(18f, 6.5f));
        // Gravity is off so the point stays where it is placed. With range 4, a grounded player
        // directly below has its centre at y 1.8, which is 4.7 away, so the point is out of range
        // until the player rises about 0.7.
        hook.AddComponent<Rigidbody2D>().gravityScale = 0f;
        hook.AddComponent<HookPointController>().Set("grappleRange", 4f);

        // Items: one preset of each item class
        ItemPresetsGallery gallery = Make("ItemPresetsGallery", Vector2.zero).AddComponent<ItemPresetsGallery>();
        // Item sets each sprite's name to the item ID, and that name is what Commands.Status
        // prints for each slot. The milk's cheeseMadeFromThis refers to the cheese entry by its
        // ID.
        gallery.Set("items", new InventoryItem[]
        {
            Item<CoinItem>("coin", 0),
            Item<AmuletItem>("secondChanceAmulet", 1),
            Item<UpgradeItem>("sackUpgrade", 3).Set("prices", new[] { 0, 5, 10 }).Set("values", new[] { 1f, 1.5f, 2f }),
            Item<UpgradeItem>("amuletUpgrade", 2).Set("prices", new[] { 0, 8 }).Set("values", new[] { 0.5f, 1f }),
            Item<MilkItem>("milk", 3).Set("cheeseMadeFromThis", "cheese").Set("restoresHunger", 20f).Set("restoresHealth", 10f),
            Item<CheeseItem>("cheese", 0).Set("standardValue", 3f).Set("restoresHunger", 40f).Set("restoresHealth", 20f).Set("maxSectionsToSpoil", 2),
            Item<HerbItem>("herb", 0).Set("cheeseValueMultiplier", 0.5f),
        });

        Animator crossfade = Make("Crossfade", Vector2.zero).AddComponent<Animator>();
        Make("LevelManager", Vector2.zero).AddComponent<LevelManager>().Set("crossfadeAnimator", crossfade);

        // Inventory GUIs, before the PersistentDataManager so they start first
        GameObject slotPrefab = Host.Prefab("Slot");
        // The Image and the text sit on the slot object itself, where Commands.Status looks them
        // up with GetComponent.
        slotPrefab.AddComponent<ItemSlotController>().Set("image", slotPrefab.AddComponent<Image>()).Set("text", slotPrefab.AddComponent<TextMeshProUGUI>());
        PlayerGUI = GUI<PlayerInventoryGUIController>("PlayerInventoryGUI", slotPrefab, out PlayerSlots);
        HomeGUI = GUI<PersistentInventoryGUIController>("HomeInventoryGUI", slotPrefab, out HomeSlots);
        InventoryButton = Make("InventoryButton", Vector2.zero).AddComponent<InventoryButtonController>()
            .Set("playerGUIInventory", PlayerGUI).Set("persistentGUIInventory", HomeGUI);

        GameObject persistent = Make("PersistentDataManager", Vector2.zero);
        // The starting items are given as IDs from the gallery above.
        persistent.AddComponent<PersistentDataManager>()
            .Set("inventoryController", persistent.AddComponent<PersistentInventoryController>())
            .Set("atLeastOneAtStartItems", new[] { "sackUpgrade", "amuletUpgrade" });

        GameObject markerPrefab = Host.Prefab("PickupMarker");
        markerPrefab.AddComponent<TextMeshProUGUI>();
        markerPrefab.AddComponent<ItemPickupMarkerText>();

        GameObject player = Make("Player", new Vector2(0f, 1.8f));
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
        player.AddComponent<PlayerInputController>();
        player.AddComponent<PlayerInventoryController>()
            .Set("markerTextRoot", Make("PickupMarkers", Vector2.zero).transform).Set("markerTextPrefab", markerPrefab);
        // The joint and line renderer start disabled. They are added before PlayerController,
        // whose Awake fetches them with GetComponent for its swinging state.
        player.AddComponent<DistanceJoint2D>().enabled = false;
        player.AddComponent<LineRenderer>().enabled = false;
        // The mask is 1 << 6 = 64, so only ground-layer objects count: the ground, the wall and
        // the ladder.
        Player = player.AddComponent<PlayerController>().Set("inventoryGUIController", PlayerGUI).Set("groundLayerMask", (LayerMask)(1 << GroundLayer));

        // Interactable elements along the ground
        Element<ShedController>(OnGround("Shed", -8f), 1f);
        Element<BerryBushController>(OnGround("BerryBush", -4f), 0f);
        Element<CattleController>(OnGround("Cow", 3f), 1f).Set("maxMilkCount", 2).Set("milkItem", "milk");
        CampfireController campfire = Element<CampfireController>(OnGround("Campfire", 6f), 1f)
            .Set("effectsGameObject", OnGround("CampfireEffects", 6f));
        Element<TentController>(OnGround("Tent", 9f), 1f).Set("campfire", campfire);

        // These prefabs are configured like the placed elements, then paired with 3 and 1 tokens
        // in the randomizer's choices.
        GameObject bushPrefab = Host.Prefab("BerryBushPrefab"), shedPrefab = Host.Prefab("ShedPrefab");
        Element<BerryBushController>(bushPrefab, 0f);
        Element<ShedController>(shedPrefab, 1f);
        OnGround("Randomizer", 12f).AddComponent<InteractableElementRandomizer>().Set("choices", Choices((bushPrefab, 3), (shedPrefab, 1)));
    });

    private static GameObject Make(string name, Vector2 position, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        // The position is set in world space after parenting, so children such as icons and
        // progress bars are placed by absolute coordinates.
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = position;
        return gameObject;
    }

    private static void Solid(string name, Vector2 center, Vector2 size)
    {
        GameObject solid = Make(name, center);
        solid.layer = GroundLayer;
        solid.AddComponent<BoxCollider2D>().size = size;
    }

    private static T Item<T>(string id, int maxAmount) where T : InventoryItem =>
        ScriptableObject.CreateInstance<T>().Set("itemID", id).Set("itemName", id).Set("sprite", new Sprite(id)).Set("maxItemAmount", maxAmount);

    private static T GUI<T>(string name, GameObject slotPrefab, out Transform slots) where T : InventoryGUIController
    {
        GameObject gui = Make(name, Vector2.zero);
        GameObject panel = Make(name + "Panel", Vector2.zero, gui.transform);
        slots = Make(name + "Slots", Vector2.zero, panel.transform).transform;
        // The slots root sits under the panel, which InventoryGUIController activates and
        // deactivates to open and close.
        return gui.AddComponent<T>().Set("inventoryPanel", panel).Set("slotsRoot", slots).Set("slotPrefab", slotPrefab);
    }

    /// <summary>
    /// y 1.8 is the player's start height: a 1.6-tall box centred there rests on the ground's top
    /// at y 1.
    /// </summary>
    private static GameObject OnGround(string name, float x) => Make(name, new Vector2(x, 1.8f));

    private static T Element<T>(GameObject element, float duration) where T : InteractableElement
    {
        Vector2 position = element.transform.position;
        // The progress bar and icon are children placed 1 and 1.5 above the element.
        // allowedDamageSources lists Hunger, the source string that PlayerController.ApplyHunger
        // passes to ApplyDamage.
        GameObject progressBar = Make(element.name + "ProgressBar", position + Vector2.up, element.transform);
        return element.AddComponent<T>()
            .Set("interactionIcon", Make(element.name + "Icon", position + Vector2.up * 1.5f, element.transform).AddComponent<Image>())
            .Set("progressBar", progressBar).Set("progressBarSlider", progressBar.AddComponent<Slider>())
            .Set("interactionDistance", 1.2f).Set("interactionDuration", duration).Set("allowedDamageSources", new[] { "Hunger" });
    }

    // InteractableElementRandomizer's choices are of its private serializable struct, filled as the scene would fill them
    private static Array Choices(params (GameObject prefab, int tokens)[] pairs)
    {
        // If no such nested type is found, pairType is null and Array.CreateInstance throws.
        Type pairType = typeof(InteractableElementRandomizer).GetNestedType("ElementTokensPair", BindingFlags.NonPublic);
        Array choices = Array.CreateInstance(pairType, pairs.Length);
        for (int i = 0; i < pairs.Length; i++)
            choices.SetValue(Activator.CreateInstance(pairType).Set("Prefab", pairs[i].prefab).Set("Tokens", pairs[i].tokens), i);
        return choices;
    }
}
