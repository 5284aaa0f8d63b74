// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public struct Vector2 { }
    public struct Vector3 { }
    public struct Vector4 { }
    public struct Quaternion { }
    public struct Color { }
    public struct Rect { }
    public struct Matrix4x4 { }
    public struct Bounds { }
    public struct Ray { }
    public static class Mathf { }
    public static class Random { }
}
