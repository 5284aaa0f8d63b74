// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial struct Rect
    {
        private float m_x;
        private float m_y;
        private float m_width;
        private float m_height;

        public Rect(float a_left, float a_top, float a_width, float a_height)
        {
            m_x = a_left;
            m_y = a_top;
            m_width = a_width;
            m_height = a_height;
        }

        public Rect(Rect a_source)
        {
            this = a_source;
        }

        public static Rect MinMaxRect(float a_left, float a_top, float a_right, float a_bottom)
        {
            return new Rect(a_left, a_top, a_right - a_left, a_bottom - a_top);
        }

        public float x { get { return m_x; } set { m_x = value; } }
        public float y { get { return m_y; } set { m_y = value; } }
        public float width { get { return m_width; } set { m_width = value; } }
        public float height { get { return m_height; } set { m_height = value; } }

        // Moving a min edge keeps the max edge where it is; moving a max edge changes the size.
        public float xMin { get { return m_x; } set { float _max = xMax; m_x = value; m_width = _max - m_x; } }
        public float yMin { get { return m_y; } set { float _max = yMax; m_y = value; m_height = _max - m_y; } }
        public float xMax { get { return m_x + m_width; } set { m_width = value - m_x; } }
        public float yMax { get { return m_y + m_height; } set { m_height = value - m_y; } }

        public Vector2 position
        {
            get { return new Vector2(m_x, m_y); }
            set { m_x = value.x; m_y = value.y; }
        }

        public Vector2 size
        {
            get { return new Vector2(m_width, m_height); }
            set { m_width = value.x; m_height = value.y; }
        }

        public Vector2 center
        {
            get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); }
            set { m_x = value.x - m_width / 2f; m_y = value.y - m_height / 2f; }
        }

        public bool Contains(Vector2 a_point)
        {
            return a_point.x >= xMin && a_point.x < xMax && a_point.y >= yMin && a_point.y < yMax;
        }

        public bool Contains(Vector3 a_point)
        {
            return Contains(new Vector2(a_point.x, a_point.y));
        }

        public static bool operator ==(Rect a_a, Rect a_b)
        {
            return a_a.m_x == a_b.m_x && a_a.m_y == a_b.m_y && a_a.m_width == a_b.m_width && a_a.m_height == a_b.m_height;
        }

        public static bool operator !=(Rect a_a, Rect a_b) { return !(a_a == a_b); }

        /// <summary>
        /// Equals goes through ==, so a Rect with a NaN field is not equal to itself in this stub,
        /// unlike Unity, whose Equals compares each field with float.Equals and so counts NaN
        /// fields as equal.
        /// </summary>
        public override bool Equals(object a_other)
        {
            return a_other is Rect && this == (Rect)a_other;
        }

        public override int GetHashCode()
        {
            return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
        }
    }
}
