// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public static partial class Input { }
    public enum KeyCode { None }
    public static partial class Time { }
    public static partial class Application { }
    public static partial class Debug { }
    public static partial class Resources { }
    public static partial class PlayerPrefs { }
    public sealed partial class WWW : IDisposable { public void Dispose() { } }
}
