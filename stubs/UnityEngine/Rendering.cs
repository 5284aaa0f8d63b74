// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    // Draws nothing; keeps its switch and its materials. `material(s)` hands out this renderer's own
    // copies of the shared materials, made on first use, as the engine does.
    public partial class Renderer : Component
    {
        [SerializeField] private bool m_enabled = true;
        [SerializeField] private Material[] m_sharedMaterials = new Material[0];

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
            set
            {
                if (m_sharedMaterials.Length == 0)
                {
                    m_sharedMaterials = new Material[1];
                }
                m_sharedMaterials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_sharedMaterials.Clone(); }
            set { m_sharedMaterials = (Material[])value.Clone(); }
        }

        // A renderer without materials gets a blank one, so the game's colour changes land somewhere.
        public Material material
        {
            get
            {
                if (m_sharedMaterials.Length == 0)
                {
                    m_sharedMaterials = new Material[] { new Material((Shader)null) };
                }
                return Own(0);
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Material[] _result = new Material[m_sharedMaterials.Length];
                for (int _i = 0; _i < _result.Length; _i++)
                {
                    _result[_i] = Own(_i);
                }
                return _result;
            }
            set { sharedMaterials = value; }
        }

        private Material Own(int a_index)
        {
            Material _shared = m_sharedMaterials[a_index];
            if (_shared != null && _shared.m_owner != this)
            {
                Material _copy = new Material(_shared);
                _copy.name = _shared.name + " (Instance)";
                _copy.m_owner = this;
                m_sharedMaterials[a_index] = _copy;
            }
            return m_sharedMaterials[a_index];
        }
    }

    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }
    public partial class TrailRenderer : Renderer { }

    // Keeps the properties set on it by name; `color` is "_Color" and `mainTexture` is "_MainTex".
    public partial class Material : Object
    {
        // The renderer this material is the own copy of (null for a shared material).
        internal Renderer m_owner;
        private Shader m_shader;
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public Material(Shader a_shader)
        {
            m_shader = a_shader;
        }

        public Material(Material a_source)
        {
            name = a_source.name;
            m_shader = a_source.m_shader;
            m_colors = new Dictionary<string, Color>(a_source.m_colors);
            m_floats = new Dictionary<string, float>(a_source.m_floats);
            m_textures = new Dictionary<string, Texture>(a_source.m_textures);
        }

        private Material() : this((Shader)null)
        {
        }

        public Shader shader
        {
            get { return m_shader; }
            set { m_shader = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string a_name, Color a_value)
        {
            m_colors[a_name] = a_value;
        }

        public Color GetColor(string a_name)
        {
            m_colors.TryGetValue(a_name, out Color _value);
            return _value;
        }

        public void SetFloat(string a_name, float a_value)
        {
            m_floats[a_name] = a_value;
        }

        public float GetFloat(string a_name)
        {
            m_floats.TryGetValue(a_name, out float _value);
            return _value;
        }

        public void SetTexture(string a_name, Texture a_value)
        {
            m_textures[a_name] = a_value;
        }

        public Texture GetTexture(string a_name)
        {
            m_textures.TryGetValue(a_name, out Texture _value);
            return _value;
        }

        // A blank shader declares nothing, so a material has the properties that were set on it.
        public bool HasProperty(string a_name)
        {
            return m_colors.ContainsKey(a_name) || m_floats.ContainsKey(a_name) || m_textures.ContainsKey(a_name);
        }
    }

    public partial class Shader : Object
    {
        // A blank shader of that name.
        public static Shader Find(string a_name)
        {
            // Unlike Unity, whose Shader.Find gives null for a name it cannot find, this stub
            // never gives null and makes a new shader on every call.
            return new Shader { name = a_name };
        }
    }

    public partial class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
    }

    public partial class Texture2D : Texture { }

    public partial class RenderTexture : Texture
    {
        private bool m_created;

        public RenderTexture(int a_width, int a_height, int a_depth)
        {
            // The depth argument is ignored here; in Unity it sets the bits of the depth buffer.
            m_width = a_width;
            m_height = a_height;
        }

        /// <summary>
        /// Only holds the value; in Unity, setting it also switches the current render target.
        /// </summary>
        public static RenderTexture active { get; set; }

        public bool Create()
        {
            // Allocates nothing and always reports success; in Unity this creates the texture on
            // the graphics device and can return false.
            m_created = true;
            return true;
        }

        public bool IsCreated()
        {
            return m_created;
        }

        public void Release()
        {
            // Only clears the flag; in Unity it frees the texture's memory on the graphics device.
            m_created = false;
        }
    }

    public partial class Font : Object { }
    public partial class Mesh : Object { }

    // Screen-space pictures and labels: kept as set, drawn by nothing.
    public partial class GUIElement : Behaviour { }

    public partial class GUITexture : GUIElement
    {
        [SerializeField] private Texture m_texture;
        [SerializeField] private Color m_color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        [SerializeField] private Rect m_pixelInset;

        public Texture texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public Rect pixelInset
        {
            get { return m_pixelInset; }
            set { m_pixelInset = value; }
        }
    }

    public partial class GUIText : GUIElement
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private int m_fontSize;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public int fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        /// <summary>
        /// These draw calls do nothing here; in Unity they draw into the Scene view from gizmo
        /// callbacks.
        /// </summary>
        public static void DrawLine(Vector3 a_from, Vector3 a_to) { }
        public static void DrawRay(Vector3 a_from, Vector3 a_direction) { }
        public static void DrawCube(Vector3 a_center, Vector3 a_size) { }
        public static void DrawWireCube(Vector3 a_center, Vector3 a_size) { }
        public static void DrawSphere(Vector3 a_center, float a_radius) { }
    }

    public static partial class Cursor
    {
        /// <summary>
        /// Empty here, so the cursor never changes; Unity replaces the mouse cursor with the given
        /// texture.
        /// </summary>
        public static void SetCursor(Texture2D a_texture, Vector2 a_hotspot, CursorMode a_mode) { }
    }

    public enum CursorMode { Auto, ForceSoftware }
}
