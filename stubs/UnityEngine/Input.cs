// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    // Answers the keys, axes, joysticks and mouse the host sets; Down/Up are edges between the
    // previous frame and this one.
    public static partial class Input
    {
        // Keys held as the host set them, and as seen in this frame and the previous one.
        private static readonly HashSet<KeyCode> s_setKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_frameKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_lastFrameKeys = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        // The project's Input Manager entries: an axis that reads 1 while its key is held.
        private static readonly Dictionary<string, KeyCode> s_axisKeys = new Dictionary<string, KeyCode>();
        private static string[] s_joystickNames = new string[0];
        // Mouse position in GUI coordinates (top-left origin); off screen until the host clicks.
        private static Vector2 s_mouse = new Vector2(-1f, -1f);
        private static bool s_clickPending;
        private static Vector2 s_clickPosition;
        // A scripted click takes two frames, as in the engine: the mouse moves there and the left
        // button goes down (the GUI sees the hover), then the button goes up (GUI.Button fires).
        private static bool s_mouseDownFrame;
        private static bool s_mouseUpFrame;

        // Called by the frame loop at the start of each frame (Input owner implements: down/up edges).
        internal static void NextFrame()
        {
            s_lastFrameKeys = s_frameKeys;
            s_frameKeys = new HashSet<KeyCode>(s_setKeys);
            s_mouseUpFrame = s_mouseDownFrame;
            s_mouseDownFrame = !s_mouseUpFrame && s_clickPending;
            if (s_mouseDownFrame)
            {
                s_clickPending = false;
                s_mouse = s_clickPosition;
                s_frameKeys.Add(KeyCode.Mouse0);
            }
        }

        internal static void SetKey(KeyCode a_key, bool a_down)
        {
            if (a_down)
            {
                s_setKeys.Add(a_key);
            }
            else
            {
                s_setKeys.Remove(a_key);
            }
        }

        internal static void SetAxis(string a_axis, float a_value)
        {
            s_axes[a_axis] = a_value;
        }

        internal static void BindAxis(string a_axis, KeyCode a_positive)
        {
            s_axisKeys[a_axis] = a_positive;
        }

        internal static void SetJoystickNames(string[] a_names)
        {
            s_joystickNames = (string[])a_names.Clone();
        }

        internal static void Click(float a_x, float a_y)
        {
            s_clickPosition = new Vector2(a_x, a_y);
            s_clickPending = true;
        }

        internal static void ReleaseAll()
        {
            s_setKeys.Clear();
            s_axes.Clear();
            s_clickPending = false;
        }

        // The GUI side: where the left button went down or up in this frame, if it did (GUI coordinates).
        internal static bool GuiMouseDown(out Vector2 a_position)
        {
            a_position = s_mouse;
            return s_mouseDownFrame;
        }

        internal static bool GuiMouseUp(out Vector2 a_position)
        {
            a_position = s_mouse;
            return s_mouseUpFrame;
        }

        internal static Vector2 guiMousePosition { get { return s_mouse; } }

        public static bool GetKey(KeyCode a_key)
        {
            return s_frameKeys.Contains(a_key);
        }

        public static bool GetKeyDown(KeyCode a_key)
        {
            return s_frameKeys.Contains(a_key) && !s_lastFrameKeys.Contains(a_key);
        }

        public static bool GetKeyUp(KeyCode a_key)
        {
            return !s_frameKeys.Contains(a_key) && s_lastFrameKeys.Contains(a_key);
        }

        public static bool GetMouseButtonDown(int a_button)
        {
            return GetKeyDown(KeyCode.Mouse0 + a_button);
        }

        public static bool GetMouseButtonUp(int a_button)
        {
            return GetKeyUp(KeyCode.Mouse0 + a_button);
        }

        public static float GetAxis(string a_axisName)
        {
            KeyCode _key;
            if (s_axisKeys.TryGetValue(a_axisName, out _key) && s_frameKeys.Contains(_key))
            {
                return 1f;
            }
            float _value;
            return s_axes.TryGetValue(a_axisName, out _value) ? _value : 0f;
        }

        public static float GetAxisRaw(string a_axisName)
        {
            return GetAxis(a_axisName);
        }

        public static string[] GetJoystickNames()
        {
            return (string[])s_joystickNames.Clone();
        }

        // Screen pixels with the origin at the bottom left.
        public static Vector3 mousePosition
        {
            get { return new Vector3(s_mouse.x, Screen.height - s_mouse.y, 0f); }
        }
    }
}
