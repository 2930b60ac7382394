// What every test shares. The engine's state is static, so the tests run one at a time (one collection, no parallel
// runs), and each launches the game in a fresh world on its own save folder, deleted afterwards.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// One folder per test instance; xUnit makes a new instance for each test and Dispose removes
    /// the folder.
    /// </summary>
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected static MyData Data => PlayerInfo.Instance.myData;

    protected static MyInventoryWeapon Weapon(EWeapon id) => InventoryManager.Instance.GetInventoryWeaponData(id);

    protected static MyInventoryCharacter Hero(ECharacter id) => InventoryManager.Instance.GetInventoryCharacterData(id);

    // a launch of the game on this test's save folder: the opening runs until the main menu is up
    protected void Launch()
    {
        Assert.DoesNotContain("error:", Host.Boot(dir));
        NoExceptions();
    }

    // a press the player can make: it must not be refused nor throw
    protected static string Press(string command)
    {
        string output = Host.Run(command);
        Assert.DoesNotContain("error:", output);
        // The host answers a press that is not allowed right now with this text; tests that expect
        // a refusal call Host.Run directly.
        Assert.DoesNotContain("can be pressed now", output);
        NoExceptions();
        return output;
    }

    /// <summary>
    /// Any exception the engine recorded fails the test, with all of them listed.
    /// </summary>
    protected static void NoExceptions() =>
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions.Select(e => e.ToString())));

    protected static GameObject Named(string name) => Kit.Named(name);

    protected static string TextOf(string name) => Named(name).GetComponent<UnityEngine.UI.Text>().text;

    public void Dispose()
    {
        // Deletes the whole folder tree, including the saves inside it.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
