// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public static class Input { }
    public enum KeyCode { None }
    public static class Time { }
    public static class Application { }
    public static class Debug { }
    public static class Resources { }
    public static class PlayerPrefs { }
    public sealed class WWW : IDisposable { public void Dispose() { } }
}
