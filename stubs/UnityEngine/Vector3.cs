// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float a_x, float a_y, float a_z)
        {
            x = a_x;
            y = a_y;
            z = a_z;
        }

        public Vector3(float a_x, float a_y)
        {
            x = a_x;
            y = a_y;
            z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public float this[int a_index]
        {
            get
            {
                switch (a_index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index");
                }
            }
            set
            {
                switch (a_index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index");
                }
            }
        }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized { get { return Normalize(this); } }

        public void Normalize()
        {
            this = Normalize(this);
        }

        public void Set(float a_x, float a_y, float a_z)
        {
            x = a_x;
            y = a_y;
            z = a_z;
        }

        public void Scale(Vector3 a_scale)
        {
            x *= a_scale.x;
            y *= a_scale.y;
            z *= a_scale.z;
        }

        public static Vector3 Normalize(Vector3 a_v)
        {
            float _mag = a_v.magnitude;
            if (_mag > 1e-5f)
            {
                return a_v / _mag;
            }
            return zero;
        }

        public static float Dot(Vector3 a_a, Vector3 a_b)
        {
            return a_a.x * a_b.x + a_a.y * a_b.y + a_a.z * a_b.z;
        }

        public static Vector3 Cross(Vector3 a_a, Vector3 a_b)
        {
            return new Vector3(a_a.y * a_b.z - a_a.z * a_b.y, a_a.z * a_b.x - a_a.x * a_b.z, a_a.x * a_b.y - a_a.y * a_b.x);
        }

        public static float Distance(Vector3 a_a, Vector3 a_b)
        {
            return (a_a - a_b).magnitude;
        }

        public static float SqrDistance(Vector3 a_a, Vector3 a_b)
        {
            return (a_a - a_b).sqrMagnitude;
        }

        public static Vector3 Lerp(Vector3 a_from, Vector3 a_to, float a_t)
        {
            a_t = Mathf.Clamp01(a_t);
            return new Vector3(a_from.x + (a_to.x - a_from.x) * a_t, a_from.y + (a_to.y - a_from.y) * a_t, a_from.z + (a_to.z - a_from.z) * a_t);
        }

        public static Vector3 MoveTowards(Vector3 a_current, Vector3 a_target, float a_maxDistanceDelta)
        {
            Vector3 _delta = a_target - a_current;
            float _dist = _delta.magnitude;
            if (_dist <= a_maxDistanceDelta || _dist == 0f)
            {
                return a_target;
            }
            return a_current + _delta / _dist * a_maxDistanceDelta;
        }

        // Angle in degrees between two directions, 0..180.
        public static float Angle(Vector3 a_from, Vector3 a_to)
        {
            // A zero vector normalizes to zero here, so the dot is 0 and the angle comes out as
            // 90; Unity's Vector3.Angle returns 0 when either vector is near zero.
            float _dot = Dot(a_from.normalized, a_to.normalized);
            return MathF.Acos(Mathf.Clamp(_dot, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector3 Scale(Vector3 a_a, Vector3 a_b)
        {
            return new Vector3(a_a.x * a_b.x, a_a.y * a_b.y, a_a.z * a_b.z);
        }

        public static Vector3 Reflect(Vector3 a_inDirection, Vector3 a_inNormal)
        {
            return a_inDirection - 2f * Dot(a_inNormal, a_inDirection) * a_inNormal;
        }

        public static Vector3 ClampMagnitude(Vector3 a_vector, float a_maxLength)
        {
            if (a_vector.sqrMagnitude > a_maxLength * a_maxLength)
            {
                return a_vector.normalized * a_maxLength;
            }
            return a_vector;
        }

        public static Vector3 Min(Vector3 a_a, Vector3 a_b)
        {
            return new Vector3(MathF.Min(a_a.x, a_b.x), MathF.Min(a_a.y, a_b.y), MathF.Min(a_a.z, a_b.z));
        }

        public static Vector3 Max(Vector3 a_a, Vector3 a_b)
        {
            return new Vector3(MathF.Max(a_a.x, a_b.x), MathF.Max(a_a.y, a_b.y), MathF.Max(a_a.z, a_b.z));
        }

        // Spherical interpolation of directions; the length is interpolated linearly.
        public static Vector3 Slerp(Vector3 a_from, Vector3 a_to, float a_t)
        {
            a_t = Mathf.Clamp01(a_t);
            float _fromMag = a_from.magnitude;
            float _toMag = a_to.magnitude;
            if (_fromMag < 1e-5f || _toMag < 1e-5f)
            {
                return Lerp(a_from, a_to, a_t);
            }
            float _mag = _fromMag + (_toMag - _fromMag) * a_t;
            Vector3 _dir = RotateDirection(a_from / _fromMag, a_to / _toMag, Angle(a_from, a_to) * Mathf.Deg2Rad * a_t);
            return _dir * _mag;
        }

        // Turns current towards target by at most a_maxRadiansDelta and changes its length by at most a_maxMagnitudeDelta.
        public static Vector3 RotateTowards(Vector3 a_current, Vector3 a_target, float a_maxRadiansDelta, float a_maxMagnitudeDelta)
        {
            float _curMag = a_current.magnitude;
            float _tarMag = a_target.magnitude;
            if (_curMag < 1e-5f || _tarMag < 1e-5f)
            {
                return MoveTowards(a_current, a_target, a_maxRadiansDelta);
            }
            float _angle = Angle(a_current, a_target) * Mathf.Deg2Rad;
            float _newMag = Mathf.MoveTowards(_curMag, _tarMag, a_maxMagnitudeDelta);
            Vector3 _dir = RotateDirection(a_current / _curMag, a_target / _tarMag, MathF.Min(a_maxRadiansDelta, _angle));
            return _dir * _newMag;
        }

        // Turns unit vector a_from by a_radians in the plane towards unit vector a_to.
        private static Vector3 RotateDirection(Vector3 a_from, Vector3 a_to, float a_radians)
        {
            Vector3 _ortho = a_to - a_from * Dot(a_from, a_to);
            if (_ortho.sqrMagnitude < 1e-12f)
            {
                // Opposite or equal directions: pick any axis at right angles to a_from.
                _ortho = Cross(a_from, MathF.Abs(a_from.y) < 0.99f ? up : right);
            }
            _ortho = _ortho.normalized;
            return a_from * MathF.Cos(a_radians) + _ortho * MathF.Sin(a_radians);
        }

        public static Vector3 operator +(Vector3 a_a, Vector3 a_b) { return new Vector3(a_a.x + a_b.x, a_a.y + a_b.y, a_a.z + a_b.z); }
        public static Vector3 operator -(Vector3 a_a, Vector3 a_b) { return new Vector3(a_a.x - a_b.x, a_a.y - a_b.y, a_a.z - a_b.z); }
        public static Vector3 operator -(Vector3 a_a) { return new Vector3(-a_a.x, -a_a.y, -a_a.z); }
        public static Vector3 operator *(Vector3 a_a, float a_d) { return new Vector3(a_a.x * a_d, a_a.y * a_d, a_a.z * a_d); }
        public static Vector3 operator *(float a_d, Vector3 a_a) { return new Vector3(a_a.x * a_d, a_a.y * a_d, a_a.z * a_d); }
        public static Vector3 operator /(Vector3 a_a, float a_d) { return new Vector3(a_a.x / a_d, a_a.y / a_d, a_a.z / a_d); }

        // Equal when closer than a tiny distance, as the engine does.
        public static bool operator ==(Vector3 a_a, Vector3 a_b) { return (a_a - a_b).sqrMagnitude < 9.99999944e-11f; }
        public static bool operator !=(Vector3 a_a, Vector3 a_b) { return !(a_a == a_b); }

        public static implicit operator Vector2(Vector3 a_v) { return new Vector2(a_v.x, a_v.y); }
        public static implicit operator Vector3(Vector2 a_v) { return new Vector3(a_v.x, a_v.y, 0f); }

        public override bool Equals(object a_other)
        {
            if (!(a_other is Vector3))
            {
                return false;
            }
            Vector3 _o = (Vector3)a_other;
            return x.Equals(_o.x) && y.Equals(_o.y) && z.Equals(_o.z);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }

        public string ToString(string a_format)
        {
            return string.Format("({0}, {1}, {2})", x.ToString(a_format), y.ToString(a_format), z.ToString(a_format));
        }
    }
}
