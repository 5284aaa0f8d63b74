// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    // Nothing is drawn: each call that shows something records an item with its screen rect and text;
    // a button is pressed when a scripted click of this frame lands in its screen rect.
    public static partial class GUI
    {
        private static List<GuiItem> s_items = new List<GuiItem>();
        private static readonly Stack<Vector2> s_groups = new Stack<Vector2>();
        private static Vector2 s_groupOffset;
        // What the open groups let show, on screen: the screen within the groups' rects.
        private static readonly Stack<Rect> s_clips = new Stack<Rect>();
        private static Rect s_clip;
        private static readonly GUIStyle s_plainStyle = new GUIStyle();

        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        // The tooltip of the control under the mouse, drawn so far in this pass.
        public static string tooltip { get; set; } = string.Empty;

        // Called by the frame loop before each OnGUI pass (GUI owner implements: clears the recorded screen).
        internal static void BeginOnGUI()
        {
            s_items = new List<GuiItem>();
            s_groups.Clear();
            s_groupOffset = Vector2.zero;
            s_clips.Clear();
            s_clip = new Rect(0f, 0f, Screen.width, Screen.height);
            color = Color.white;
            matrix = Matrix4x4.identity;
            tooltip = string.Empty;
            GUILayout.BeginPass();
        }

        // The items of the latest OnGUI pass, in drawing order.
        internal static List<GuiItem> recordedItems { get { return s_items; } }

        // The screen rect of a rect given in the current group, through GUI.matrix.
        internal static Rect ToScreen(Rect a_rect)
        {
            float _x = a_rect.x + s_groupOffset.x;
            float _y = a_rect.y + s_groupOffset.y;
            Matrix4x4 _m = matrix;
            Vector3 _a = _m.MultiplyPoint3x4(new Vector3(_x, _y, 0f));
            Vector3 _b = _m.MultiplyPoint3x4(new Vector3(_x + a_rect.width, _y, 0f));
            Vector3 _c = _m.MultiplyPoint3x4(new Vector3(_x, _y + a_rect.height, 0f));
            Vector3 _d = _m.MultiplyPoint3x4(new Vector3(_x + a_rect.width, _y + a_rect.height, 0f));
            return Rect.MinMaxRect(
                Math.Min(Math.Min(_a.x, _b.x), Math.Min(_c.x, _d.x)),
                Math.Min(Math.Min(_a.y, _b.y), Math.Min(_c.y, _d.y)),
                Math.Max(Math.Max(_a.x, _b.x), Math.Max(_c.x, _d.x)),
                Math.Max(Math.Max(_a.y, _b.y), Math.Max(_c.y, _d.y)));
        }

        // Records an item and returns its screen rect; a tooltip under the mouse becomes GUI.tooltip.
        internal static Rect Record(string a_kind, Rect a_rect, string a_text, string a_tooltip)
        {
            Rect _screen = ToScreen(a_rect);
            GuiItem _item = new GuiItem(a_kind, _screen, a_text ?? string.Empty);
            // Drawn wholly outside what the screen and the open groups show, it is not seen
            _item.Shown = s_clip.width > 0f && s_clip.height > 0f && _screen.xMax >= s_clip.xMin && _screen.xMin < s_clip.xMax
                && _screen.yMax >= s_clip.yMin && _screen.yMin < s_clip.yMax;
            s_items.Add(_item);
            if (!string.IsNullOrEmpty(a_tooltip) && _screen.Contains(Input.guiMousePosition))
            {
                tooltip = a_tooltip;
            }
            return _screen;
        }

        internal static bool ClickedIn(Rect a_screenRect)
        {
            Vector2 _click;
            return Input.GuiMouseUp(out _click) && a_screenRect.Contains(_click);
        }

        public static void Label(Rect a_position, string a_text)
        {
            Record("Label", a_position, a_text, null);
        }

        public static void Label(Rect a_position, string a_text, GUIStyle a_style)
        {
            Record("Label", a_position, a_text, null);
        }

        public static void Label(Rect a_position, GUIContent a_content, GUIStyle a_style)
        {
            Record("Label", a_position, a_content.text, a_content.tooltip);
        }

        public static void Label(Rect a_position, Texture a_image)
        {
            Record("Label", a_position, null, null);
        }

        public static bool Button(Rect a_position, string a_text)
        {
            return ClickedIn(Record("Button", a_position, a_text, null));
        }

        public static bool Button(Rect a_position, string a_text, GUIStyle a_style)
        {
            return ClickedIn(Record("Button", a_position, a_text, null));
        }

        public static bool Button(Rect a_position, GUIContent a_content, GUIStyle a_style)
        {
            return ClickedIn(Record("Button", a_position, a_content.text, a_content.tooltip));
        }

        public static void DrawTexture(Rect a_position, Texture a_image)
        {
            Record("Texture", a_position, null, null);
        }

        public static void DrawTexture(Rect a_position, Texture a_image, ScaleMode a_scaleMode)
        {
            Record("Texture", a_position, null, null);
        }

        // Pressing the mouse in the bar moves the value to the pressed place.
        public static float HorizontalSlider(Rect a_position, float a_value, float a_leftValue, float a_rightValue, GUIStyle a_slider, GUIStyle a_thumb)
        {
            Rect _screen = Record("Slider", a_position, null, null);
            Vector2 _click;
            if (Input.GuiMouseDown(out _click) && _screen.Contains(_click) && _screen.width > 0f)
            {
                return a_leftValue + (a_rightValue - a_leftValue) * (_click.x - _screen.xMin) / _screen.width;
            }
            return a_value;
        }

        public static void BeginGroup(Rect a_position)
        {
            s_groups.Push(s_groupOffset);
            s_clips.Push(s_clip);
            Rect _group = ToScreen(a_position);
            s_clip = Rect.MinMaxRect(Math.Max(s_clip.xMin, _group.xMin), Math.Max(s_clip.yMin, _group.yMin), Math.Min(s_clip.xMax, _group.xMax), Math.Min(s_clip.yMax, _group.yMax));
            s_groupOffset = new Vector2(s_groupOffset.x + a_position.x, s_groupOffset.y + a_position.y);
        }

        // A styled group shows its background.
        public static void BeginGroup(Rect a_position, GUIStyle a_style)
        {
            Record("Group", a_position, null, null);
            BeginGroup(a_position);
        }

        public static void EndGroup()
        {
            s_groupOffset = s_groups.Count > 0 ? s_groups.Pop() : Vector2.zero;
            // With no group open, the clip is the screen already
            if (s_clips.Count > 0)
            {
                s_clip = s_clips.Pop();
            }
        }

        internal static GUIStyle plainStyle { get { return s_plainStyle; } }
    }

    // One thing shown by an OnGUI pass: what kind of control, where on screen, and its text.
    public class GuiItem
    {
        public string Kind;
        public Rect Area;
        public string Text;
        public bool Shown;

        public GuiItem(string a_kind, Rect a_area, string a_text)
        {
            Kind = a_kind;
            Area = a_area;
            Text = a_text;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1:0},{2:0} {3:0}x{4:0}) {5}", Kind, Area.x, Area.y, Area.width, Area.height, Text);
        }
    }

    // A plain stacked layout from the top-left corner: rows go down, a horizontal run goes right.
    public static partial class GUILayout
    {
        private const float GAP = 4f;
        private static Vector2 s_cursor;
        private static bool s_horizontal;
        private static float s_rowHeight;

        internal static void BeginPass()
        {
            s_cursor = Vector2.zero;
            s_horizontal = false;
            s_rowHeight = 0f;
        }

        private static Rect Next(string a_text)
        {
            Vector2 _size = GUI.plainStyle.CalcSize(new GUIContent(a_text));
            Rect _rect = new Rect(s_cursor.x, s_cursor.y, _size.x, _size.y);
            if (s_horizontal)
            {
                s_cursor.x += _size.x + GAP;
                s_rowHeight = Math.Max(s_rowHeight, _size.y);
            }
            else
            {
                s_cursor.y += _size.y + GAP;
            }
            return _rect;
        }

        public static void Label(string a_text)
        {
            GUI.Record("Label", Next(a_text), a_text, null);
        }

        public static bool Button(string a_text)
        {
            return GUI.ClickedIn(GUI.Record("Button", Next(a_text), a_text, null));
        }

        public static void BeginHorizontal()
        {
            s_horizontal = true;
            s_rowHeight = 0f;
        }

        public static void EndHorizontal()
        {
            s_horizontal = false;
            s_cursor = new Vector2(0f, s_cursor.y + s_rowHeight + GAP);
        }
    }

    public partial class GUIStyle
    {
        private const int DEFAULT_FONT_SIZE = 13;

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public RectOffset overflow { get; set; } = new RectOffset();
        public Font font { get; set; }
        // 0 means the font's default size.
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }

        // A plain measure: wide (CJK) characters take a full em, others 0.6 em; lines are 1.2 em high.
        public Vector2 CalcSize(GUIContent a_content)
        {
            float _em = fontSize > 0 ? fontSize : DEFAULT_FONT_SIZE;
            string[] _lines = (a_content.text ?? string.Empty).Split('\n');
            float _width = 0f;
            foreach (string _line in _lines)
            {
                float _lineWidth = 0f;
                foreach (char _c in _line)
                {
                    _lineWidth += _c >= '\u1100' ? _em : 0.6f * _em;
                }
                _width = Math.Max(_width, _lineWidth);
            }
            return new Vector2(fixedWidth > 0f ? fixedWidth : _width, fixedHeight > 0f ? fixedHeight : _lines.Length * 1.2f * _em);
        }
    }

    public partial class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public partial class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public partial class GUIContent
    {
        public string text { get; set; }
        public string tooltip { get; set; }

        public GUIContent(string a_text)
        {
            text = a_text;
            tooltip = string.Empty;
        }

        public GUIContent(string a_text, string a_tooltip)
        {
            text = a_text;
            tooltip = a_tooltip;
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public partial class Event { }
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
}
