// The start: a short console host that plays the Unity player's part. It registers the scenes,
// loads the first one, steps frames, feeds the scripted input and prints scene loads, the game's
// log and the screen's text. What the game does, the game's own classes do.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] a_args)
    {
        string scene = Scenes.SPLASH;
        int frames = 1200;
        var keys = new List<string>();
        var clicks = new List<string>();
        int? seed = null;
        for (int i = 0; i + 1 < a_args.Length; i += 2)
        {
            string value = a_args[i + 1];
            switch (a_args[i])
            {
                case "--scene": scene = value; break;
                case "--frames": frames = int.Parse(value, CultureInfo.InvariantCulture); break;
                case "--keys": keys.AddRange(value.Split(',', StringSplitOptions.RemoveEmptyEntries)); break;
                case "--click": clicks.AddRange(value.Split(',', StringSplitOptions.RemoveEmptyEntries)); break;
                case "--data": Host.PersistentDataPath = value; break;
                case "--seed": seed = int.Parse(value, CultureInfo.InvariantCulture); break;
                default: Console.Error.WriteLine("unknown option " + a_args[i]); return 2;
            }
        }

        // Each distinct log entry is printed once
        HashSet<string> logged = new HashSet<string>();
        Host.LogSink = a_line => { if (logged.Add(a_line)) Console.WriteLine("[log] " + a_line); };
        Scenes.Register();
        Script script = new Script(keys, clicks);
        // Unity seeds Random from the clock; a given seed makes the floors of a run repeat
        if (seed.HasValue)
        {
            UnityEngine.Random.seed = seed.Value;
        }

        int shownLoads = 0;
        string shownScreen = null;
        Host.LoadScene(scene);
        for (int frame = 0; frame < frames && !Host.QuitRequested; ++frame)
        {
            script.Apply(frame);
            Host.Step();
            if (Host.SceneLoads != shownLoads)
            {
                shownLoads = Host.SceneLoads;
                Console.WriteLine("== frame " + frame + ": scene \"" + Application.loadedLevelName + "\"");
            }
            string screen = Host.ScreenText();
            if (screen != shownScreen)
            {
                shownScreen = screen;
                Console.WriteLine("-- frame " + frame + ": screen");
                foreach (string line in screen.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                {
                    Console.WriteLine("   | " + line);
                }
            }
            // The player hands an opened URL on to the system's browser
            foreach (string url in Host.OpenedUrls)
            {
                Console.WriteLine("-- frame " + frame + ": open URL " + url);
            }
            Host.OpenedUrls.Clear();
        }
        Console.WriteLine(Host.QuitRequested ? "== the game quit" : "== stopped after " + frames + " frames");
        return 0;
    }
}

// Scripted input: keys "FRAME:Key" (a tap: down one frame, up the next) or "FRAME:Key*N" (held N
// frames), where Key may be a pad button's axis such as Joystick_1_Button_7; clicks "FRAME:X:Y" (a left click at that screen point).
public class Script
{
    private readonly Dictionary<int, List<Action>> m_actions = new Dictionary<int, List<Action>>();

    public Script(IEnumerable<string> a_keys, IEnumerable<string> a_clicks)
    {
        foreach (string entry in a_keys)
        {
            string[] parts = entry.Split(':');
            int frame = int.Parse(parts[0], CultureInfo.InvariantCulture);
            string[] keyAndLength = parts[1].Split('*');
            int length = keyAndLength.Length > 1 ? int.Parse(keyAndLength[1], CultureInfo.InvariantCulture) : 1;
            // A pad's button is an axis of the project's Input Manager (e.g. Joystick_1_Button_7)
            string axis = keyAndLength[0];
            if (axis.StartsWith("Joystick_", StringComparison.Ordinal))
            {
                At(frame, () => Host.SetAxis(axis, 1.0f));
                At(frame + length, () => Host.SetAxis(axis, 0.0f));
                continue;
            }
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), keyAndLength[0], true);
            At(frame, () => Host.SetKey(key, true));
            At(frame + length, () => Host.SetKey(key, false));
        }
        foreach (string entry in a_clicks)
        {
            string[] parts = entry.Split(':');
            float x = float.Parse(parts[1], CultureInfo.InvariantCulture);
            float y = float.Parse(parts[2], CultureInfo.InvariantCulture);
            At(int.Parse(parts[0], CultureInfo.InvariantCulture), () => Host.Click(x, y));
        }
    }

    private void At(int a_frame, Action a_action)
    {
        if (!m_actions.ContainsKey(a_frame))
        {
            m_actions[a_frame] = new List<Action>();
        }
        m_actions[a_frame].Add(a_action);
    }

    public void Apply(int a_frame)
    {
        List<Action> actions;
        if (m_actions.TryGetValue(a_frame, out actions))
        {
            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
