using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zenvarex.Entites.Player;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's level from a fresh start, with its own save folder
public abstract class LevelTest
{
    protected LevelTest()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "zenvarex-tests", Guid.NewGuid().ToString());
        Commands.Start();
    }

    protected static PlayerController Player => Level.Player;

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    protected static void PlaceAt(float x, float y = 1.8f)
    {
        Player.RigidBody.position = new Vector2(x, y);
        Host.Frame();
    }

    protected static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

    protected static string[] Ids(InventoryController inventory) => inventory.InventoryItems.Select(item => item.ItemID).ToArray();
}
