// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    // Renders nothing; projects points between world, viewport and screen from its transform:
    // it looks along its forward axis, with a perspective (vertical field of view) or orthographic
    // (half height) view over its pixel rect on the screen or on its target texture.
    public partial class Camera : Behaviour
    {
        [SerializeField] private bool m_orthographic;
        [SerializeField] private float m_orthographicSize = 5f;
        [SerializeField] private float m_fieldOfView = 60f;
        [SerializeField] private Rect m_rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private int m_cullingMask = -1;
        [SerializeField] private RenderTexture m_targetTexture;
        // Below 0: follows the pixel rect.
        private float m_aspect = -1f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject _go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera _camera = _go.GetComponent<Camera>();
                    if (_camera != null && _camera.enabled)
                    {
                        return _camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic
        {
            get { return m_orthographic; }
            set { m_orthographic = value; }
        }

        public bool isOrthoGraphic
        {
            get { return m_orthographic; }
            set { m_orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_orthographicSize; }
            set { m_orthographicSize = value; }
        }

        public Rect rect
        {
            get { return m_rect; }
            set { m_rect = value; }
        }

        public int cullingMask
        {
            get { return m_cullingMask; }
            set { m_cullingMask = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_targetTexture; }
            set { m_targetTexture = value; }
        }

        public Rect pixelRect
        {
            get
            {
                float _w = m_targetTexture != null ? m_targetTexture.width : Screen.width;
                float _h = m_targetTexture != null ? m_targetTexture.height : Screen.height;
                return new Rect(m_rect.x * _w, m_rect.y * _h, m_rect.width * _w, m_rect.height * _h);
            }
        }

        public float aspect
        {
            get
            {
                Rect _pixels = pixelRect;
                return m_aspect >= 0f ? m_aspect : _pixels.height > 0f ? _pixels.width / _pixels.height : 1f;
            }
            set { m_aspect = value; }
        }

        public void ResetAspect()
        {
            m_aspect = -1f;
        }

        public void Render() { }

        // Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
        private Vector2 HalfExtent()
        {
            float _halfHeight = m_orthographic ? m_orthographicSize : MathF.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(_halfHeight * aspect, _halfHeight);
        }

        public Vector3 WorldToViewportPoint(Vector3 a_position)
        {
            Vector3 _local = Quaternion.Inverse(transform.rotation) * (a_position - transform.position);
            Vector2 _half = HalfExtent();
            float _scale = m_orthographic ? 1f : _local.z;
            return new Vector3(0.5f + 0.5f * _local.x / (_half.x * _scale), 0.5f + 0.5f * _local.y / (_half.y * _scale), _local.z);
        }

        // z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 a_position)
        {
            Vector2 _half = HalfExtent();
            float _scale = m_orthographic ? 1f : a_position.z;
            Vector3 _local = new Vector3((a_position.x - 0.5f) * 2f * _half.x * _scale, (a_position.y - 0.5f) * 2f * _half.y * _scale, a_position.z);
            return transform.position + transform.rotation * _local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 a_position)
        {
            Rect _pixels = pixelRect;
            return ViewportToWorldPoint(new Vector3((a_position.x - _pixels.x) / _pixels.width, (a_position.y - _pixels.y) / _pixels.height, a_position.z));
        }

    }

    // The window: 1280x720 windowed until SetResolution.
    public static partial class Screen
    {
        private const int DEFAULT_WIDTH = 1280;
        private const int DEFAULT_HEIGHT = 720;

        public static int width { get; private set; } = DEFAULT_WIDTH;
        public static int height { get; private set; } = DEFAULT_HEIGHT;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;

        public static void SetResolution(int a_width, int a_height, bool a_fullScreen)
        {
            width = a_width;
            height = a_height;
            fullScreen = a_fullScreen;
        }

        public static void SetResolution(int a_width, int a_height, bool a_fullScreen, int a_refreshRate)
        {
            SetResolution(a_width, a_height, a_fullScreen);
        }

        // For tests: the window and quality settings as at start-up.
        internal static void Reset()
        {
            SetResolution(DEFAULT_WIDTH, DEFAULT_HEIGHT, false);
            showCursor = true;
            QualitySettings.antiAliasing = 0;
            QualitySettings.vSyncCount = 1;
        }
    }

    public static partial class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
    }
}
