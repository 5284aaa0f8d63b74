// A stand-in for the Unity engine: colliders as world axis-aligned boxes (physics area).
using System;
namespace UnityEngine
{
    public partial class Collider : Component
    {
        [SerializeField] private bool m_enabled = true;
        [SerializeField] private bool m_isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

        // World axis-aligned box around the shape, from the transform's position, scale and rotation.
        public Bounds bounds
        {
            // In Unity the bounds of a disabled collider, or of one on an inactive object, are an
            // empty box. This stub builds the box from the transform whatever the enabled flag or
            // the active state.
            get
            {
                Transform _t = transform;
                Vector3 _scale = _t.lossyScale;
                Vector3 _half = LocalHalfSize(new Vector3(Mathf.Abs(_scale.x), Mathf.Abs(_scale.y), Mathf.Abs(_scale.z)));
                return new Bounds(WorldCenter(_t), Rotated(_t.rotation, _half) * 2f);
            }
        }

        // Half the size of the shape along its own axes, scaled.
        internal virtual Vector3 LocalHalfSize(Vector3 a_scale)
        {
            return Vector3.Scale(a_scale, new Vector3(0.5f, 0.5f, 0.5f));
        }

        internal virtual Vector3 WorldCenter(Transform a_transform)
        {
            return a_transform.position;
        }

        // Extents of a box with half size a_half turned by a_rotation, along the world axes.
        internal virtual Vector3 Rotated(Quaternion a_rotation, Vector3 a_half)
        {
            Vector3 _x = a_rotation * new Vector3(a_half.x, 0f, 0f);
            Vector3 _y = a_rotation * new Vector3(0f, a_half.y, 0f);
            Vector3 _z = a_rotation * new Vector3(0f, 0f, a_half.z);
            return new Vector3(Mathf.Abs(_x.x) + Mathf.Abs(_y.x) + Mathf.Abs(_z.x), Mathf.Abs(_x.y) + Mathf.Abs(_y.y) + Mathf.Abs(_z.y), Mathf.Abs(_x.z) + Mathf.Abs(_y.z) + Mathf.Abs(_z.z));
        }

        // The rigidbody on this object or the nearest parent that has one.
        internal Rigidbody AttachedBody()
        {
            for (Transform _t = transform; _t != null; _t = _t.parent)
            {
                Rigidbody _body = _t.GetComponent<Rigidbody>();
                if (_body != null)
                {
                    return _body;
                }
            }
            return null;
        }

        // Enabled, not destroyed, on an active object.
        internal bool IsLive()
        {
            return this != null && m_enabled && gameObject.activeInHierarchy;
        }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_center = Vector3.zero;
        [SerializeField] private Vector3 m_size = Vector3.one;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public Vector3 size { get { return m_size; } set { m_size = value; } }

        internal override Vector3 LocalHalfSize(Vector3 a_scale)
        {
            return Vector3.Scale(a_scale, m_size) * 0.5f;
        }

        internal override Vector3 WorldCenter(Transform a_transform)
        {
            return a_transform.TransformPoint(m_center);
        }
    }

    public partial class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_center = Vector3.zero;
        [SerializeField] private float m_radius = 0.5f;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public float radius { get { return m_radius; } set { m_radius = value; } }

        internal override Vector3 LocalHalfSize(Vector3 a_scale)
        {
            float _r = m_radius * Mathf.Max(a_scale.x, Mathf.Max(a_scale.y, a_scale.z));
            return new Vector3(_r, _r, _r);
        }

        internal override Vector3 WorldCenter(Transform a_transform)
        {
            return a_transform.TransformPoint(m_center);
        }

        // A sphere looks the same turned any way.
        internal override Vector3 Rotated(Quaternion a_rotation, Vector3 a_half)
        {
            return a_half;
        }
    }

    public partial class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_center = Vector3.zero;
        [SerializeField] private float m_radius = 0.5f;
        [SerializeField] private float m_height = 2f;
        [SerializeField] private int m_direction = 1;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public float radius { get { return m_radius; } set { m_radius = value; } }
        public float height { get { return m_height; } set { m_height = value; } }
        public int direction { get { return m_direction; } set { m_direction = value; } }

        internal override Vector3 LocalHalfSize(Vector3 a_scale)
        {
            return CapsuleHalfSize(m_radius, m_height, m_direction, a_scale);
        }

        internal override Vector3 WorldCenter(Transform a_transform)
        {
            return a_transform.TransformPoint(m_center);
        }

        // The radius scales with the larger of the two cross axes, the length with its own axis.
        internal static Vector3 CapsuleHalfSize(float a_radius, float a_height, int a_direction, Vector3 a_scale)
        {
            float _radius = a_radius * Mathf.Max(a_scale[(a_direction + 1) % 3], a_scale[(a_direction + 2) % 3]);
            Vector3 _half = new Vector3(_radius, _radius, _radius);
            _half[a_direction] = Mathf.Max(_radius, a_height * a_scale[a_direction] * 0.5f);
            return _half;
        }
    }
}
