/*
 * Turns text commands into player input and UI actions, and advances the game by frames through
 * Host. Start has to run first: it points Host.SceneLoader at Level.Build, builds the level, runs
 * one frame and prints the first status. Run splits a line into a command and an optional number.
 * The number is a frame count for most commands and a 1-based slot number for use. Status and the
 * use command both work on whichever inventory panel is open, as found by OpenSlots.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// The host's part: turns typed commands into input and UI events, as the Input System and the UI would send them, and runs frames.
public static class Commands
{
    public static void Start()
    {
        // The loader ignores the requested scene, so any scene load rebuilds this same level.
        Host.SceneLoader = _ => Level.Build();
        Level.Build();
        Host.Frame();
        Console.WriteLine(Status());
    }

    // Runs one command; false when it is quit
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word gives the count if it parses as an integer: jump 5 holds jump for five
        // frames and use 2 picks the second slot; a missing or non-numeric word gives 1.
        int frames = words.Length > 1 && int.TryParse(words[1], out int number) ? number : 1;
        PlayerInputController input = Level.Player.InputController;

        // A blank line gives no words, so FirstOrDefault yields null and the null case below does
        // nothing.
        switch (words.FirstOrDefault())
        {
            case "left":
            case "right":
            case "none":
                // Unlike Hold, no Canceled context follows here; none sends 0 to bring the axis
                // back to rest.
                input.SetHorizontalInput(Context(InputActionPhase.Performed, words[0] == "left" ? -1f : words[0] == "right" ? 1f : 0f));
                Host.Frames(frames);
                break;
            case "jump": Hold(input.SetJumpInput, frames); break;
            case "drop": Hold(input.SetDroppingLedgeInput, frames); break;
            case "down": Hold(input.SetLadderLoweringInput, frames); break;
            case "interact": Hold(input.SetInteractionInput, frames); break;
            case "inventory":
                Level.InventoryButton.OnClick();
                Host.Frame();
                break;
            case "use":
                Transform slots = OpenSlots();
                // Slot numbers are 1-based, so use 3 with three open slots takes child index 2.
                if (slots == null || frames < 1 || frames > slots.childCount)
                {
                    Console.WriteLine($"no slot {frames} in an open inventory");
                    break;
                }
                slots.GetChild(frames - 1).GetComponent<ItemSlotController>().UseCorrespondingItem();
                Host.Frame();
                break;
            case "adventure": Level.Player.IsMidDadventure = true; break;
            case "camp": Level.Player.IsAtCamp = true; break;
            case "section": Level.Player.InventoryController.OnSectionTraversed(); break;
            case "save": PersistentDataManager.Instance.Save(); break;
            case "load": PersistentDataManager.Instance.Load(); break;
            case "quit": return false;
            case null: break;
            default:
                Console.WriteLine($"unknown command: {line}");
                break;
        }

        return true;
    }

    public static string Status()
    {
        var player = Level.Player;
        string status = $"{player.CurrentState.GetType().Name} at {player.RigidBody.position} health {player.CurrentHealth:0.#} hunger {player.CurrentHunger:0.#}";

        Transform slots = OpenSlots();
        if (slots != null)
            status += "\n" + (slots == Level.PlayerSlots ? "adventure" : "home") + " inventory: " + string.Join(", ", slots.Cast<Transform>()
                .Select(slot => $"{slot.GetComponent<Image>().sprite.name} {slot.GetComponent<TextMeshProUGUI>().text}".Trim()));

        return status;
    }

    private static InputAction.CallbackContext Context(InputActionPhase phase, float value) => new InputAction.CallbackContext(phase, value);

    private static void Hold(Action<InputAction.CallbackContext> callback, int frames)
    {
        callback(Context(InputActionPhase.Started, 1f));
        Host.Frames(frames);
        callback(Context(InputActionPhase.Canceled, 0f));
    }

    private static Transform OpenSlots() => Level.PlayerGUI.IsInventoryOpen ? Level.PlayerSlots : Level.HomeGUI.IsInventoryOpen ? Level.HomeSlots : null;
}
