// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    // Seeded xorshift128 generator; setting seed restarts a fixed sequence.
    public static partial class Random
    {
        private static uint s_x;
        private static uint s_y;
        private static uint s_z;
        private static uint s_w;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        // Reading gives a value that, set back later, starts a sequence of its own; the same value always gives the same sequence.
        public static int seed
        {
            get { return (int)s_x; }
            set { InitState(value); }
        }

        private static void InitState(int a_seed)
        {
            s_x = (uint)a_seed;
            s_y = s_x * 1812433253u + 1u;
            s_z = s_y * 1812433253u + 1u;
            s_w = s_z * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint _t = s_x ^ (s_x << 11);
            s_x = s_y;
            s_y = s_z;
            s_z = s_w;
            s_w = s_w ^ (s_w >> 19) ^ _t ^ (_t >> 8);
            return s_w;
        }

        // 0..1 inclusive.
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
        }

        // a_min..a_max, both included.
        public static float Range(float a_min, float a_max)
        {
            float _t = value;
            return a_min + (a_max - a_min) * _t;
        }

        // a_min..a_max-1; a_min when the range is empty.
        public static int Range(int a_min, int a_max)
        {
            if (a_max <= a_min)
            {
                return a_min;
            }
            uint _span = (uint)(a_max - a_min);
            return a_min + (int)(NextUInt() % _span);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float _angle = value * 2f * Mathf.PI;
                float _r = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(_angle) * _r, MathF.Sin(_angle) * _r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float _z = value * 2f - 1f;
                float _angle = value * 2f * Mathf.PI;
                float _r = MathF.Sqrt(MathF.Max(0f, 1f - _z * _z));
                return new Vector3(MathF.Cos(_angle) * _r, MathF.Sin(_angle) * _r, _z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 _dir = onUnitSphere;
                return _dir * MathF.Cbrt(value);
            }
        }
    }
}
