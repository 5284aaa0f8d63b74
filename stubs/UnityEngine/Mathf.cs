// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public static partial class Mathf
    {
        public const float PI = 3.14159274f;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float a_f) { return Math.Abs(a_f); }
        public static int Abs(int a_v) { return Math.Abs(a_v); }
        public static float Min(float a_a, float a_b) { return a_a < a_b ? a_a : a_b; }
        public static int Min(int a_a, int a_b) { return a_a < a_b ? a_a : a_b; }
        public static float Max(float a_a, float a_b) { return a_a > a_b ? a_a : a_b; }
        public static int Max(int a_a, int a_b) { return a_a > a_b ? a_a : a_b; }

        public static float Min(params float[] a_values)
        {
            float _m = a_values.Length > 0 ? a_values[0] : 0f;
            foreach (float _v in a_values)
            {
                _m = _v < _m ? _v : _m;
            }
            return _m;
        }

        public static float Max(params float[] a_values)
        {
            float _m = a_values.Length > 0 ? a_values[0] : 0f;
            foreach (float _v in a_values)
            {
                _m = _v > _m ? _v : _m;
            }
            return _m;
        }

        public static float Sqrt(float a_f) { return MathF.Sqrt(a_f); }
        public static float Sin(float a_f) { return MathF.Sin(a_f); }
        public static float Cos(float a_f) { return MathF.Cos(a_f); }
        public static float Tan(float a_f) { return MathF.Tan(a_f); }
        public static float Asin(float a_f) { return MathF.Asin(a_f); }
        public static float Acos(float a_f) { return MathF.Acos(a_f); }
        public static float Atan(float a_f) { return MathF.Atan(a_f); }
        public static float Atan2(float a_y, float a_x) { return MathF.Atan2(a_y, a_x); }
        public static float Pow(float a_f, float a_p) { return MathF.Pow(a_f, a_p); }
        public static float Exp(float a_p) { return MathF.Exp(a_p); }
        public static float Log(float a_f) { return MathF.Log(a_f); }
        public static float Log10(float a_f) { return MathF.Log10(a_f); }

        // Rounds halves to even, as the engine does.
        public static float Round(float a_f) { return MathF.Round(a_f); }
        public static int RoundToInt(float a_f) { return (int)MathF.Round(a_f); }
        public static float Floor(float a_f) { return MathF.Floor(a_f); }
        public static int FloorToInt(float a_f) { return (int)MathF.Floor(a_f); }
        public static int CeilToInt(float a_f) { return (int)MathF.Ceiling(a_f); }

        // 1 for zero and positive values, -1 for negative ones.
        public static float Sign(float a_f) { return a_f >= 0f ? 1f : -1f; }

        public static float Clamp(float a_value, float a_min, float a_max)
        {
            if (a_value < a_min)
            {
                return a_min;
            }
            return a_value > a_max ? a_max : a_value;
        }

        public static int Clamp(int a_value, int a_min, int a_max)
        {
            if (a_value < a_min)
            {
                return a_min;
            }
            return a_value > a_max ? a_max : a_value;
        }

        public static float Clamp01(float a_value)
        {
            return Clamp(a_value, 0f, 1f);
        }

        public static float Lerp(float a_from, float a_to, float a_t)
        {
            return a_from + (a_to - a_from) * Clamp01(a_t);
        }

        public static float MoveTowards(float a_current, float a_target, float a_maxDelta)
        {
            if (Math.Abs(a_target - a_current) <= a_maxDelta)
            {
                return a_target;
            }
            return a_current + Sign(a_target - a_current) * a_maxDelta;
        }

        // Wraps a_t into 0..a_length.
        public static float Repeat(float a_t, float a_length)
        {
            // Unity clamps this result into 0..a_length. This stub returns it unclamped, so float
            // rounding can leave it at a_length or just outside either end.
            return a_t - MathF.Floor(a_t / a_length) * a_length;
        }

        // Goes 0..a_length and back.
        public static float PingPong(float a_t, float a_length)
        {
            a_t = Repeat(a_t, a_length * 2f);
            return a_length - Math.Abs(a_t - a_length);
        }

        // Shortest signed difference between two angles in degrees, -180..180.
        public static float DeltaAngle(float a_current, float a_target)
        {
            float _delta = Repeat(a_target - a_current, 360f);
            if (_delta > 180f)
            {
                _delta -= 360f;
            }
            return _delta;
        }

        public static float LerpAngle(float a_a, float a_b, float a_t)
        {
            return a_a + DeltaAngle(a_a, a_b) * Clamp01(a_t);
        }

        // Gradient noise in about 0..1, smooth in x and y (Ken Perlin's improved noise on a fixed table).
        public static float PerlinNoise(float a_x, float a_y)
        {
            int _xi = (int)MathF.Floor(a_x) & 255;
            int _yi = (int)MathF.Floor(a_y) & 255;
            float _xf = a_x - MathF.Floor(a_x);
            float _yf = a_y - MathF.Floor(a_y);
            float _u = Fade(_xf);
            float _v = Fade(_yf);
            int _aa = Perm(Perm(_xi) + _yi);
            int _ab = Perm(Perm(_xi) + _yi + 1);
            int _ba = Perm(Perm(_xi + 1) + _yi);
            int _bb = Perm(Perm(_xi + 1) + _yi + 1);
            float _x1 = LerpUnclamped(Grad(_aa, _xf, _yf), Grad(_ba, _xf - 1f, _yf), _u);
            float _x2 = LerpUnclamped(Grad(_ab, _xf, _yf - 1f), Grad(_bb, _xf - 1f, _yf - 1f), _u);
            // Unity documents that its noise can come out slightly below 0 or above 1. This stub
            // clamps it instead. Its values also come from its own table, so for the same x and y
            // they do not match Unity's.
            return Clamp01((LerpUnclamped(_x1, _x2, _v) + 1f) * 0.5f);
        }

        private static float Fade(float a_t)
        {
            return a_t * a_t * a_t * (a_t * (a_t * 6f - 15f) + 10f);
        }

        private static float LerpUnclamped(float a_a, float a_b, float a_t)
        {
            return a_a + (a_b - a_a) * a_t;
        }

        private static float Grad(int a_hash, float a_x, float a_y)
        {
            switch (a_hash & 3)
            {
                case 0: return a_x + a_y;
                case 1: return -a_x + a_y;
                case 2: return a_x - a_y;
                default: return -a_x - a_y;
            }
        }

        // A fixed permutation of 0..255 built once from a simple integer hash.
        private static int Perm(int a_i)
        {
            if (s_perm == null)
            {
                int[] _p = new int[256];
                for (int _i = 0; _i < 256; _i++)
                {
                    _p[_i] = _i;
                }
                uint _state = 2463534242u;
                for (int _i = 255; _i > 0; _i--)
                {
                    _state ^= _state << 13;
                    _state ^= _state >> 17;
                    _state ^= _state << 5;
                    int _j = (int)(_state % (uint)(_i + 1));
                    int _t = _p[_i];
                    _p[_i] = _p[_j];
                    _p[_j] = _t;
                }
                s_perm = _p;
            }
            return s_perm[a_i & 255];
        }

        private static int[] s_perm;
    }
}
