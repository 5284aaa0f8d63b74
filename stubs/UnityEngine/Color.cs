// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float a_r, float a_g, float a_b, float a_a)
        {
            r = a_r;
            g = a_g;
            b = a_b;
            a = a_a;
        }

        public Color(float a_r, float a_g, float a_b)
        {
            r = a_r;
            g = a_g;
            b = a_b;
            a = 1f;
        }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public float this[int a_index]
        {
            get
            {
                switch (a_index)
                {
                    case 0: return r;
                    case 1: return g;
                    case 2: return b;
                    case 3: return a;
                    default: throw new IndexOutOfRangeException("Invalid Color index");
                }
            }
            set
            {
                switch (a_index)
                {
                    case 0: r = value; break;
                    case 1: g = value; break;
                    case 2: b = value; break;
                    case 3: a = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Color index");
                }
            }
        }

        public static Color Lerp(Color a_from, Color a_to, float a_t)
        {
            a_t = Mathf.Clamp01(a_t);
            return new Color(
                a_from.r + (a_to.r - a_from.r) * a_t,
                a_from.g + (a_to.g - a_from.g) * a_t,
                a_from.b + (a_to.b - a_from.b) * a_t,
                a_from.a + (a_to.a - a_from.a) * a_t);
        }

        public static Color operator +(Color a_x, Color a_y) { return new Color(a_x.r + a_y.r, a_x.g + a_y.g, a_x.b + a_y.b, a_x.a + a_y.a); }
        public static Color operator -(Color a_x, Color a_y) { return new Color(a_x.r - a_y.r, a_x.g - a_y.g, a_x.b - a_y.b, a_x.a - a_y.a); }
        public static Color operator *(Color a_x, Color a_y) { return new Color(a_x.r * a_y.r, a_x.g * a_y.g, a_x.b * a_y.b, a_x.a * a_y.a); }
        public static Color operator *(Color a_x, float a_d) { return new Color(a_x.r * a_d, a_x.g * a_d, a_x.b * a_d, a_x.a * a_d); }
        public static Color operator *(float a_d, Color a_x) { return new Color(a_x.r * a_d, a_x.g * a_d, a_x.b * a_d, a_x.a * a_d); }
        public static Color operator /(Color a_x, float a_d) { return new Color(a_x.r / a_d, a_x.g / a_d, a_x.b / a_d, a_x.a / a_d); }

        public static bool operator ==(Color a_x, Color a_y)
        {
            // Here each channel must match exactly. Unity compares the two colors as 4-vectors and
            // treats colors closer than a small epsilon as equal.
            return a_x.r == a_y.r && a_x.g == a_y.g && a_x.b == a_y.b && a_x.a == a_y.a;
        }

        public static bool operator !=(Color a_x, Color a_y) { return !(a_x == a_y); }

        public override bool Equals(object a_other)
        {
            return a_other is Color && this == (Color)a_other;
        }

        public override int GetHashCode()
        {
            return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
