using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host on a fresh data folder and drives it with the host's own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "shrines-" + Guid.NewGuid());

    protected GameTest()
    {
        Directory.CreateDirectory(dir);
        Program.Start(dir);
    }

    // A script's exception is logged and the frame goes on, as in Unity; none may happen.
    public void Dispose()
    {
        Directory.Delete(dir, true);
        Assert.Empty(Host.Exceptions);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line, TextWriter.Null);
    }

    protected static string Screen()
    {
        StringWriter screen = new StringWriter();
        Commands.Run("show", screen);
        return screen.ToString();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>(true).First();
    }

    protected static GameObject Named(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>(true).First(t => t.gameObject.name == name).gameObject;
    }

    protected static void NewGame()
    {
        Do("click StartScene.NewGame 1", "wait 0.1");
    }

    protected static void Tap(string key)
    {
        Do("press " + key, "wait 0.04", "release " + key, "wait 0.04");
    }

    // Turns the player by the given degrees in one frame (sensitivity 2).
    protected static void Turn(float degrees)
    {
        Do("axis Mouse X " + (degrees / 2), "wait 0.02", "axis Mouse X 0", "wait 0.02");
    }

    protected static Shribble Slot(int index)
    {
        return ShrineManager.Instance().getShribbles()[index];
    }

    // Builds shrines as a load does: positive types are the player's, negative the enemy's.
    protected static void Build(int slot, int type)
    {
        int[] saved = new int[26];
        saved[slot] = type;
        ShrineManager.Instance().LoadShrines(saved);
        Do("wait 0.04");
    }

    // Breaks the shrine standing in a slot.
    protected static void Break(int slot)
    {
        ((Shrine)Slot(slot)).Terminate();
        Do("wait 0.04");
    }

    protected static void Gather(int count)
    {
        // Pickups stand 45 degrees apart, the first ahead, with a gap behind.
        for (int i = 0; i < count; i++)
        {
            Tap("e");
            Turn(i == 3 ? 90 : 45);
        }
    }

    protected static void ChooseShrine(float mouseX, float mouseY)
    {
        Do("press q", "wait 0.06", "mouse " + mouseX + " " + mouseY, "wait 0.06", "release q", "wait 0.04", "mouse 0 0");
    }
}
