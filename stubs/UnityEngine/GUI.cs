// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public static partial class GUI
    {
        // Called by the frame loop before each OnGUI pass (GUI owner implements: clears the recorded screen).
        internal static void BeginOnGUI() { }
    }
    public static partial class GUILayout { }
    public partial class GUIStyle { }
    public partial class GUIContent { }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public partial class Event { }
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
}
