// A stand-in for the Unity engine: the host side of input and of the recorded GUI screen.
using System.Collections.Generic;
using System.Text;
namespace UnityEngine
{
    public static partial class Host
    {
        // Held from the next frame on until released.
        public static void SetKey(KeyCode a_key, bool a_down)
        {
            Input.SetKey(a_key, a_down);
        }

        // A named axis as Input.GetAxis/GetAxisRaw read it (e.g. "Joystick_1_Axis_X", "Keyboard_Q").
        public static void SetAxis(string a_axis, float a_value)
        {
            Input.SetAxis(a_axis, a_value);
        }

        // An Input Manager entry of the project: the axis reads 1 while the key is held.
        public static void BindAxis(string a_axis, KeyCode a_positive)
        {
            Input.BindAxis(a_axis, a_positive);
        }

        public static void SetJoystickNames(params string[] a_names)
        {
            Input.SetJoystickNames(a_names);
        }

        // A left click at a GUI screen position (top-left origin): in the next frame the mouse moves
        // there and presses (hover and GetMouseButtonDown), in the one after it releases (GUI.Button fires).
        public static void Click(float a_x, float a_y)
        {
            Input.Click(a_x, a_y);
        }

        // Releases every key, axis and pending click.
        public static void ReleaseAllInput()
        {
            Input.ReleaseAll();
        }

        // What the last OnGUI pass showed, in drawing order.
        public static List<GuiItem> ScreenItems
        {
            get { return GUI.recordedItems; }
        }

        // The texts of the last OnGUI pass, one per line, skipping empty ones and those not seen.
        public static string ScreenText()
        {
            StringBuilder _text = new StringBuilder();
            foreach (GuiItem _item in GUI.recordedItems)
            {
                if (!string.IsNullOrEmpty(_item.Text) && _item.Shown)
                {
                    _text.AppendLine(_item.Text);
                }
            }
            return _text.ToString();
        }
    }
}
