// Test helper: boots the game through the start's scenes and drives frames and input, as the
// start does. One fresh data folder per boot, so each test begins from its own save.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static partial class Play
{
    /// <summary>
    /// Static, so scene registration happens once per test process and survives Host.Reset.
    /// </summary>
    private static bool s_registered;

    // Starts as the start does, at the splash screen (which preloads sounds, particles and loot),
    // with a fresh engine and save folder, and runs until the title menu shows.
    public static void Boot()
    {
        Splash(Path.Combine(Path.GetTempPath(), "ascendant-tests", Guid.NewGuid().ToString("N")));
        Assert.True(Until(() => Host.ScreenText().Contains("开始游戏")), "the title menu did not show");
    }

    // A fresh engine (scenes registered once, prefabs again) on the given save folder, seeded
    private static void NewEngine(string a_dataFolder)
    {
        Host.Reset();
        Host.ReleaseAllInput();
        Host.PersistentDataPath = a_dataFolder;
        Host.LogSink = a_line => Console.WriteLine(a_line);
        if (!s_registered)
        {
            Scenes.Register();
            s_registered = true;
        }
        else
        {
            // Later engines register only the prefabs again.
            Prefabs.Register();
        }
        // A fixed seed, so random rooms and loot repeat from one run to the next.
        UnityEngine.Random.seed = 12345;
    }

    public static void Frames(int a_frames)
    {
        Host.Step(a_frames);
    }

    // A key pressed for one frame, then released for one.
    public static void Tap(KeyCode a_key)
    {
        Host.SetKey(a_key, true);
        // The key is released for a frame so that a following tap of the same key registers as a
        // new press.
        Host.Step();
        Host.SetKey(a_key, false);
        Host.Step();
    }

    // A menu key: menus take input again a moment after the last one
    public static void Press(KeyCode a_key)
    {
        Frames(30);
        Tap(a_key);
    }

    // Steps until the condition holds; false if it did not within the frames given.
    public static bool Until(Func<bool> a_condition, int a_maxFrames = 1200)
    {
        // The condition is checked before each step and once more after the last. With a_maxFrames
        // 0 nothing is stepped and it is checked once.
        for (int i = 0; i < a_maxFrames; ++i)
        {
            if (a_condition())
            {
                return true;
            }
            Host.Step();
        }
        return a_condition();
    }

    public static GameManager Manager
    {
        // Throws when no object tagged GameManager exists, for example on the title screen.
        get { return GameObject.FindWithTag("GameManager").GetComponent<GameManager>(); }
    }
}
