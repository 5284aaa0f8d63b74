// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float a_x, float a_y)
        {
            x = a_x;
            y = a_y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float this[int a_index]
        {
            get
            {
                switch (a_index)
                {
                    case 0: return x;
                    case 1: return y;
                    default: throw new IndexOutOfRangeException("Invalid Vector2 index");
                }
            }
            set
            {
                switch (a_index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector2 index");
                }
            }
        }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }

        public Vector2 normalized
        {
            get
            {
                float _mag = magnitude;
                return _mag > 1e-5f ? this / _mag : zero;
            }
        }

        public void Normalize()
        {
            this = normalized;
        }

        public static float Distance(Vector2 a_a, Vector2 a_b)
        {
            return (a_a - a_b).magnitude;
        }

        public static float Dot(Vector2 a_a, Vector2 a_b)
        {
            return a_a.x * a_b.x + a_a.y * a_b.y;
        }

        public static Vector2 Lerp(Vector2 a_from, Vector2 a_to, float a_t)
        {
            a_t = Mathf.Clamp01(a_t);
            return new Vector2(a_from.x + (a_to.x - a_from.x) * a_t, a_from.y + (a_to.y - a_from.y) * a_t);
        }

        public static Vector2 operator +(Vector2 a_a, Vector2 a_b) { return new Vector2(a_a.x + a_b.x, a_a.y + a_b.y); }
        public static Vector2 operator -(Vector2 a_a, Vector2 a_b) { return new Vector2(a_a.x - a_b.x, a_a.y - a_b.y); }
        public static Vector2 operator -(Vector2 a_a) { return new Vector2(-a_a.x, -a_a.y); }
        public static Vector2 operator *(Vector2 a_a, float a_d) { return new Vector2(a_a.x * a_d, a_a.y * a_d); }
        public static Vector2 operator *(float a_d, Vector2 a_a) { return new Vector2(a_a.x * a_d, a_a.y * a_d); }
        public static Vector2 operator /(Vector2 a_a, float a_d) { return new Vector2(a_a.x / a_d, a_a.y / a_d); }
        public static bool operator ==(Vector2 a_a, Vector2 a_b) { return (a_a - a_b).sqrMagnitude < 9.99999944e-11f; }
        public static bool operator !=(Vector2 a_a, Vector2 a_b) { return !(a_a == a_b); }

        public override bool Equals(object a_other)
        {
            if (!(a_other is Vector2))
            {
                return false;
            }
            Vector2 _o = (Vector2)a_other;
            return x.Equals(_o.x) && y.Equals(_o.y);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1})", x, y);
        }
    }
}
