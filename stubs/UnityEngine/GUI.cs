// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public static class GUI { }
    public static class GUILayout { }
    public class GUIStyle { }
    public class GUIContent { }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public class Event { }
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
}
