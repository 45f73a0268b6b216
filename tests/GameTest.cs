/*
 * Starts the game as the example does, in a save folder of its own, and plays it with the
 * example's commands. The engine stand-in is one static world, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "dungeon-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        UnityEngine.Random.InitState(7);
        Host.Start(DataPath);
    }

    public void Dispose()
    {
        Runtime.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    // Runs the commands; a command the host does not know fails the test.
    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.True(Host.Do(command), "unknown command: " + command);
    }

    // New game from the main menu, waiting until the Dungeon has faded in.
    protected void NewGame()
    {
        Do("click NewGame", "wait 1.5");
        Assert.Equal("Dungeon", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    protected static GameObject Hero => GameObject.FindWithTag("Hero");

    protected static GameObject Find(string name) => Host.Find(name);

    // Stands the hero on a tile of the map (x and z in tiles) facing a direction in degrees, as
    // if it had walked there.
    protected static void PlaceHero(float tileX, float tileZ, float facing = 0f)
    {
        Hero.transform.position = new Vector3(tileX * 4f, 2f, tileZ * 4f);
        Hero.transform.eulerAngles = new Vector3(0f, facing, 0f);
        Runtime.Frame(Host.FrameTime);
    }

    protected static Vector3 Tile(string name) => Find(name).transform.position / 4f;

    // Stands the hero on the tile dx east and dz north of a named object, facing a direction.
    protected static void Beside(string name, float dx, float dz, float facing)
    {
        Vector3 t = Tile(name);
        PlaceHero(Mathf.Round(t.x + dx), Mathf.Round(t.z + dz), facing);
    }

    protected static bool Said(string line) => Runtime.Lines.Contains(line);

    protected static void Forget() => Runtime.Lines.Clear();

    protected static void NoErrors() => Assert.Empty(Runtime.Errors);
}
