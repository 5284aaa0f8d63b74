// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    // An axis-aligned box.
    public partial struct Bounds
    {
        private Vector3 m_center;
        private Vector3 m_extents;

        public Bounds(Vector3 a_center, Vector3 a_size)
        {
            m_center = a_center;
            m_extents = a_size * 0.5f;
        }

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public Vector3 size { get { return m_extents * 2f; } set { m_extents = value * 0.5f; } }
        public Vector3 min { get { return m_center - m_extents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return m_center + m_extents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 a_min, Vector3 a_max)
        {
            m_extents = (a_max - a_min) * 0.5f;
            m_center = a_min + m_extents;
        }

        public void Encapsulate(Vector3 a_point)
        {
            SetMinMax(Vector3.Min(min, a_point), Vector3.Max(max, a_point));
        }

        public void Encapsulate(Bounds a_bounds)
        {
            Encapsulate(a_bounds.min);
            Encapsulate(a_bounds.max);
        }

        public void Expand(float a_amount)
        {
            m_extents += new Vector3(a_amount, a_amount, a_amount) * 0.5f;
        }

        public void Expand(Vector3 a_amount)
        {
            m_extents += a_amount * 0.5f;
        }

        // Edges count as inside.
        public bool Contains(Vector3 a_point)
        {
            Vector3 _min = min;
            Vector3 _max = max;
            return a_point.x >= _min.x && a_point.x <= _max.x && a_point.y >= _min.y && a_point.y <= _max.y && a_point.z >= _min.z && a_point.z <= _max.z;
        }

        // Touching boxes count as intersecting.
        public bool Intersects(Bounds a_other)
        {
            Vector3 _min = min;
            Vector3 _max = max;
            Vector3 _omin = a_other.min;
            Vector3 _omax = a_other.max;
            return _min.x <= _omax.x && _max.x >= _omin.x && _min.y <= _omax.y && _max.y >= _omin.y && _min.z <= _omax.z && _max.z >= _omin.z;
        }

        public float SqrDistance(Vector3 a_point)
        {
            return (ClosestPoint(a_point) - a_point).sqrMagnitude;
        }

        public Vector3 ClosestPoint(Vector3 a_point)
        {
            Vector3 _min = min;
            Vector3 _max = max;
            return new Vector3(Mathf.Clamp(a_point.x, _min.x, _max.x), Mathf.Clamp(a_point.y, _min.y, _max.y), Mathf.Clamp(a_point.z, _min.z, _max.z));
        }

        public static bool operator ==(Bounds a_a, Bounds a_b) { return a_a.m_center == a_b.m_center && a_a.m_extents == a_b.m_extents; }
        public static bool operator !=(Bounds a_a, Bounds a_b) { return !(a_a == a_b); }

        public override bool Equals(object a_other)
        {
            return a_other is Bounds && this == (Bounds)a_other;
        }

        public override int GetHashCode()
        {
            return m_center.GetHashCode() ^ (m_extents.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format("Center: {0}, Extents: {1}", m_center, m_extents);
        }
    }
}
