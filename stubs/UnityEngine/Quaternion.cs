// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float a_x, float a_y, float a_z, float a_w)
        {
            x = a_x;
            y = a_y;
            z = a_z;
            w = a_w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Angles in degrees; applied to a vector about z first, then x, then y.
        public Vector3 eulerAngles
        {
            get
            {
                float _m00 = 1f - 2f * (y * y + z * z);
                float _m02 = 2f * (x * z + w * y);
                float _m10 = 2f * (x * y + w * z);
                float _m11 = 1f - 2f * (x * x + z * z);
                float _m12 = 2f * (y * z - w * x);
                float _m20 = 2f * (x * z - w * y);
                float _m22 = 1f - 2f * (x * x + y * y);
                float _cx = MathF.Sqrt(_m02 * _m02 + _m22 * _m22);
                float _ax = MathF.Atan2(-_m12, _cx);
                float _ay;
                float _az;
                if (_cx > 1e-6f)
                {
                    _ay = MathF.Atan2(_m02, _m22);
                    _az = MathF.Atan2(_m10, _m11);
                }
                else
                {
                    // Looking straight up or down: y and z turn about the same axis, so put it all in y.
                    _ay = MathF.Atan2(-_m20, _m00);
                    _az = 0f;
                }
                return new Vector3(WrapDegrees(_ax * Mathf.Rad2Deg), WrapDegrees(_ay * Mathf.Rad2Deg), WrapDegrees(_az * Mathf.Rad2Deg));
            }
            set
            {
                this = Euler(value);
            }
        }

        private static float WrapDegrees(float a_deg)
        {
            float _r = Mathf.Repeat(a_deg, 360f);
            return _r >= 360f ? 0f : _r;
        }

        public static Quaternion Euler(float a_x, float a_y, float a_z)
        {
            return AngleAxis(a_y, Vector3.up) * AngleAxis(a_x, Vector3.right) * AngleAxis(a_z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 a_euler)
        {
            return Euler(a_euler.x, a_euler.y, a_euler.z);
        }

        public static Quaternion AngleAxis(float a_angle, Vector3 a_axis)
        {
            Vector3 _axis = a_axis.normalized;
            if (_axis.sqrMagnitude == 0f)
            {
                return identity;
            }
            float _half = a_angle * Mathf.Deg2Rad * 0.5f;
            float _s = MathF.Sin(_half);
            return new Quaternion(_axis.x * _s, _axis.y * _s, _axis.z * _s, MathF.Cos(_half));
        }

        // Turns forward (z) onto a_forward, keeping y as near a_upwards as it can.
        public static Quaternion LookRotation(Vector3 a_forward, Vector3 a_upwards)
        {
            Vector3 _z = a_forward.normalized;
            if (_z.sqrMagnitude == 0f)
            {
                // A zero forward vector gives identity here and logs nothing, whereas Unity also
                // returns identity but logs a "Look rotation viewing vector is zero" message.
                return identity;
            }
            Vector3 _x = Vector3.Cross(a_upwards, _z);
            if (_x.sqrMagnitude < 1e-12f)
            {
                // Forward along up: any x at right angles will do.
                _x = Vector3.Cross(MathF.Abs(_z.x) < 0.9f ? Vector3.right : Vector3.forward, _z);
                _x = Vector3.Cross(_z, _x);
            }
            _x = _x.normalized;
            Vector3 _y = Vector3.Cross(_z, _x);
            return FromAxes(_x, _y, _z);
        }

        public static Quaternion LookRotation(Vector3 a_forward)
        {
            return LookRotation(a_forward, Vector3.up);
        }

        public void SetLookRotation(Vector3 a_view)
        {
            this = LookRotation(a_view, Vector3.up);
        }

        public void SetLookRotation(Vector3 a_view, Vector3 a_up)
        {
            this = LookRotation(a_view, a_up);
        }

        // Rotation whose matrix has the given (orthonormal) axes as columns.
        private static Quaternion FromAxes(Vector3 a_x, Vector3 a_y, Vector3 a_z)
        {
            float _m00 = a_x.x, _m01 = a_y.x, _m02 = a_z.x;
            float _m10 = a_x.y, _m11 = a_y.y, _m12 = a_z.y;
            float _m20 = a_x.z, _m21 = a_y.z, _m22 = a_z.z;
            float _trace = _m00 + _m11 + _m22;
            Quaternion _q;
            if (_trace > 0f)
            {
                float _s = MathF.Sqrt(_trace + 1f) * 2f;
                _q = new Quaternion((_m21 - _m12) / _s, (_m02 - _m20) / _s, (_m10 - _m01) / _s, 0.25f * _s);
            }
            else if (_m00 > _m11 && _m00 > _m22)
            {
                float _s = MathF.Sqrt(1f + _m00 - _m11 - _m22) * 2f;
                _q = new Quaternion(0.25f * _s, (_m01 + _m10) / _s, (_m02 + _m20) / _s, (_m21 - _m12) / _s);
            }
            else if (_m11 > _m22)
            {
                float _s = MathF.Sqrt(1f + _m11 - _m00 - _m22) * 2f;
                _q = new Quaternion((_m01 + _m10) / _s, 0.25f * _s, (_m12 + _m21) / _s, (_m02 - _m20) / _s);
            }
            else
            {
                float _s = MathF.Sqrt(1f + _m22 - _m00 - _m11) * 2f;
                _q = new Quaternion((_m02 + _m20) / _s, (_m12 + _m21) / _s, 0.25f * _s, (_m10 - _m01) / _s);
            }
            return Normalize(_q);
        }

        public static Quaternion Inverse(Quaternion a_q)
        {
            float _n = Dot(a_q, a_q);
            if (_n == 0f)
            {
                return identity;
            }
            return new Quaternion(-a_q.x / _n, -a_q.y / _n, -a_q.z / _n, a_q.w / _n);
        }

        public static float Dot(Quaternion a_a, Quaternion a_b)
        {
            return a_a.x * a_b.x + a_a.y * a_b.y + a_a.z * a_b.z + a_a.w * a_b.w;
        }

        // Angle in degrees between two rotations.
        public static float Angle(Quaternion a_a, Quaternion a_b)
        {
            // Unity returns exactly 0 once this clamped dot exceeds 0.999999, but this stub always
            // runs Acos, so two nearly equal rotations give a small nonzero angle.
            float _dot = MathF.Min(MathF.Abs(Dot(a_a, a_b)), 1f);
            return 2f * MathF.Acos(_dot) * Mathf.Rad2Deg;
        }

        private static Quaternion Normalize(Quaternion a_q)
        {
            float _mag = MathF.Sqrt(Dot(a_q, a_q));
            if (_mag < 1e-10f)
            {
                return identity;
            }
            return new Quaternion(a_q.x / _mag, a_q.y / _mag, a_q.z / _mag, a_q.w / _mag);
        }

        public static Quaternion Lerp(Quaternion a_from, Quaternion a_to, float a_t)
        {
            a_t = Mathf.Clamp01(a_t);
            float _sign = Dot(a_from, a_to) < 0f ? -1f : 1f;
            return Normalize(new Quaternion(
                a_from.x + (_sign * a_to.x - a_from.x) * a_t,
                a_from.y + (_sign * a_to.y - a_from.y) * a_t,
                a_from.z + (_sign * a_to.z - a_from.z) * a_t,
                a_from.w + (_sign * a_to.w - a_from.w) * a_t));
        }

        public static Quaternion Slerp(Quaternion a_from, Quaternion a_to, float a_t)
        {
            return SlerpUnclamped(a_from, a_to, Mathf.Clamp01(a_t));
        }

        private static Quaternion SlerpUnclamped(Quaternion a_from, Quaternion a_to, float a_t)
        {
            a_from = Normalize(a_from);
            a_to = Normalize(a_to);
            float _dot = Dot(a_from, a_to);
            if (_dot < 0f)
            {
                a_to = new Quaternion(-a_to.x, -a_to.y, -a_to.z, -a_to.w);
                _dot = -_dot;
            }
            float _wa;
            float _wb;
            if (_dot > 0.9995f)
            {
                _wa = 1f - a_t;
                _wb = a_t;
            }
            else
            {
                float _theta = MathF.Acos(_dot);
                float _sin = MathF.Sin(_theta);
                _wa = MathF.Sin((1f - a_t) * _theta) / _sin;
                _wb = MathF.Sin(a_t * _theta) / _sin;
            }
            return Normalize(new Quaternion(
                a_from.x * _wa + a_to.x * _wb,
                a_from.y * _wa + a_to.y * _wb,
                a_from.z * _wa + a_to.z * _wb,
                a_from.w * _wa + a_to.w * _wb));
        }

        public static Quaternion RotateTowards(Quaternion a_from, Quaternion a_to, float a_maxDegreesDelta)
        {
            // Because Angle here has no near-equal cutoff, nearly equal inputs skip the early
            // return below. They go through SlerpUnclamped instead of yielding a_to itself as they
            // would in Unity.
            float _angle = Angle(a_from, a_to);
            if (_angle == 0f)
            {
                return a_to;
            }
            return SlerpUnclamped(a_from, a_to, MathF.Min(1f, a_maxDegreesDelta / _angle));
        }

        public static Quaternion operator *(Quaternion a_a, Quaternion a_b)
        {
            return new Quaternion(
                a_a.w * a_b.x + a_a.x * a_b.w + a_a.y * a_b.z - a_a.z * a_b.y,
                a_a.w * a_b.y + a_a.y * a_b.w + a_a.z * a_b.x - a_a.x * a_b.z,
                a_a.w * a_b.z + a_a.z * a_b.w + a_a.x * a_b.y - a_a.y * a_b.x,
                a_a.w * a_b.w - a_a.x * a_b.x - a_a.y * a_b.y - a_a.z * a_b.z);
        }

        public static Vector3 operator *(Quaternion a_q, Vector3 a_v)
        {
            Vector3 _u = new Vector3(a_q.x, a_q.y, a_q.z);
            Vector3 _t = 2f * Vector3.Cross(_u, a_v);
            return a_v + a_q.w * _t + Vector3.Cross(_u, _t);
        }

        // Equal when they turn things the same way (up to a tiny difference).
        public static bool operator ==(Quaternion a_a, Quaternion a_b) { return Dot(a_a, a_b) > 0.999999f; }
        public static bool operator !=(Quaternion a_a, Quaternion a_b) { return !(a_a == a_b); }

        public override bool Equals(object a_other)
        {
            if (!(a_other is Quaternion))
            {
                return false;
            }
            Quaternion _o = (Quaternion)a_other;
            return x.Equals(_o.x) && y.Equals(_o.y) && z.Equals(_o.z) && w.Equals(_o.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
