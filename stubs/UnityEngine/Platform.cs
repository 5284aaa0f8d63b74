// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    // The host-side entry: lets the start and the tests step frames, register scenes and resources,
    // set input and read the recorded screen. Split over files by area (partial).
    public static partial class Host { }
    public static partial class Input
    {
        // Called by the frame loop at the start of each frame (Input owner implements: down/up edges).
        internal static void NextFrame() { }
    }
    public enum KeyCode { None }
    public static partial class Time { }
    public static partial class Application { }
    public static partial class Debug { }
    public static partial class Resources { }
    public static partial class PlayerPrefs { }
    public sealed partial class WWW : IDisposable { public void Dispose() { } }
}
