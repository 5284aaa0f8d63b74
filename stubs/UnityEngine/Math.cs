// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial struct Vector2 { }
    public partial struct Vector3 { }
    public partial struct Vector4 { }
    public partial struct Quaternion { }
    public partial struct Color { }
    public partial struct Rect { }
    public partial struct Matrix4x4 { }
    public partial struct Bounds { }
    public partial struct Ray { }
    public static partial class Mathf { }
    public static partial class Random { }
}
