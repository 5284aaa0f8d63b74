// A stand-in for the Unity engine: scene queries, trigger messages and rigidbody steps against collider bounds (physics area).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public partial struct RaycastHit
    {
        private Vector3 m_point;
        private Vector3 m_normal;
        private float m_distance;
        private Collider m_collider;

        internal RaycastHit(Collider a_collider, Vector3 a_point, Vector3 a_normal, float a_distance)
        {
            m_collider = a_collider;
            m_point = a_point;
            m_normal = a_normal;
            m_distance = a_distance;
        }

        public Vector3 point { get { return m_point; } set { m_point = value; } }
        public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
        public float distance { get { return m_distance; } set { m_distance = value; } }
        public Collider collider { get { return m_collider; } }
        public Rigidbody rigidbody { get { return m_collider != null ? m_collider.AttachedBody() : null; } }

        // The rigidbody's transform when the collider has one, else the collider's.
        public Transform transform
        {
            get
            {
                if (m_collider == null)
                {
                    return null;
                }
                Rigidbody _body = m_collider.AttachedBody();
                return _body != null ? _body.transform : m_collider.transform;
            }
        }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public static partial class Physics
    {
        private const int DEFAULT_RAYCAST_LAYERS = ~(1 << 2);
        private const int ALL_LAYERS = ~0;
        // Gaps smaller than this count as touching.
        internal const float EPSILON = 1e-3f;

        internal static Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);

        // Unordered pair of colliders, compared by reference.
        internal struct Pair : IEquatable<Pair>
        {
            public Collider m_a;
            public Collider m_b;

            public Pair(Collider a_a, Collider a_b)
            {
                m_a = a_a;
                m_b = a_b;
            }

            public bool Equals(Pair a_other)
            {
                return (ReferenceEquals(m_a, a_other.m_a) && ReferenceEquals(m_b, a_other.m_b)) || (ReferenceEquals(m_a, a_other.m_b) && ReferenceEquals(m_b, a_other.m_a));
            }

            public override bool Equals(object a_other)
            {
                return a_other is Pair && Equals((Pair)a_other);
            }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_b);
            }
        }

        // What a sweep stopped against: the collider, the axis (0 x, 1 y, 2 z), the normal and the contact point.
        internal struct SweepHit
        {
            public Collider m_collider;
            public int m_axis;
            public Vector3 m_normal;
            public Vector3 m_point;
        }

        private static HashSet<Pair> s_ignored = new HashSet<Pair>();
        private static List<Pair> s_touching = new List<Pair>();
        private static HashSet<Pair> s_touchingSet = new HashSet<Pair>();

        public static void IgnoreCollision(Collider a_collider1, Collider a_collider2)
        {
            IgnoreCollision(a_collider1, a_collider2, true);
        }

        public static void IgnoreCollision(Collider a_collider1, Collider a_collider2, bool a_ignore)
        {
            if (a_collider1 == null || a_collider2 == null)
            {
                return;
            }
            if (a_ignore)
            {
                s_ignored.Add(new Pair(a_collider1, a_collider2));
            }
            else
            {
                s_ignored.Remove(new Pair(a_collider1, a_collider2));
            }
        }

        internal static bool IsIgnored(Collider a_a, Collider a_b)
        {
            return s_ignored.Count > 0 && s_ignored.Contains(new Pair(a_a, a_b));
        }

        // Enabled colliders on active scene objects.
        internal static List<Collider> LiveColliders()
        {
            List<Collider> _list = new List<Collider>();
            foreach (Object _o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider _c = _o as Collider;
                if (_c != null && _c.IsLive())
                {
                    _list.Add(_c);
                }
            }
            return _list;
        }

        private static bool InMask(Collider a_collider, int a_layerMask)
        {
            return (a_layerMask & (1 << a_collider.gameObject.layer)) != 0;
        }

        public static Collider[] OverlapSphere(Vector3 a_position, float a_radius)
        {
            return OverlapSphere(a_position, a_radius, ALL_LAYERS);
        }

        public static Collider[] OverlapSphere(Vector3 a_position, float a_radius, int a_layerMask)
        {
            List<Collider> _found = new List<Collider>();
            foreach (Collider _c in LiveColliders())
            {
                // The test measures distance to the bounds box, not to the collider's shape. For
                // example, take a sphere collider of radius 1 at the origin, whose box reaches
                // (1,1,1), and query at (1.2,1.2,1.2) with radius 0.5. The box is about 0.35 away,
                // so the collider is returned here. Unity, measuring to the real sphere, finds it
                // about 1.08 away and leaves it out.
                if (InMask(_c, a_layerMask) && _c.bounds.SqrDistance(a_position) <= a_radius * a_radius)
                {
                    _found.Add(_c);
                }
            }
            return _found.ToArray();
        }

        // Sweeps a box of half size a_half from a_origin along a_direction against one collider's bounds.
        // Colliders the box already overlaps at the start are not hit.
        private static bool Cast(Collider a_collider, Vector3 a_origin, Vector3 a_direction, Vector3 a_half, float a_maxDistance, out RaycastHit a_hit)
        {
            a_hit = new RaycastHit();
            Bounds _bounds = a_collider.bounds;
            Vector3 _min = _bounds.min - a_half;
            Vector3 _max = _bounds.max + a_half;
            float _enter = float.NegativeInfinity;
            float _exit = float.PositiveInfinity;
            int _axis = -1;
            for (int _i = 0; _i < 3; _i++)
            {
                float _o = a_origin[_i];
                float _d = a_direction[_i];
                if (Math.Abs(_d) < 1e-9f)
                {
                    if (_o < _min[_i] || _o > _max[_i])
                    {
                        return false;
                    }
                    continue;
                }
                float _t1 = (_min[_i] - _o) / _d;
                float _t2 = (_max[_i] - _o) / _d;
                if (_t1 > _t2)
                {
                    float _t = _t1;
                    _t1 = _t2;
                    _t2 = _t;
                }
                if (_t1 > _enter)
                {
                    _enter = _t1;
                    _axis = _i;
                }
                _exit = Math.Min(_exit, _t2);
            }
            if (_axis < 0 || _enter > _exit || _enter < -EPSILON || _enter > a_maxDistance)
            {
                return false;
            }
            float _distance = Math.Max(_enter, 0f);
            Vector3 _normal = Vector3.zero;
            _normal[_axis] = a_direction[_axis] > 0f ? -1f : 1f;
            // The normal is always one of the six axis directions of the bounds box, not the
            // collider's surface normal as in Unity. The point is the bounds point nearest the
            // swept centre at the hit distance, which for a ray is where it enters the box.
            a_hit = new RaycastHit(a_collider, _bounds.ClosestPoint(a_origin + a_direction * _distance), _normal, _distance);
            return true;
        }

        // All hits of a box sweep, nearest first.
        private static List<RaycastHit> CastAll(Vector3 a_origin, Vector3 a_direction, Vector3 a_half, float a_maxDistance, int a_layerMask)
        {
            List<RaycastHit> _hits = new List<RaycastHit>();
            if (a_direction.sqrMagnitude < 1e-12f)
            {
                return _hits;
            }
            Vector3 _direction = a_direction.normalized;
            foreach (Collider _c in LiveColliders())
            {
                RaycastHit _hit;
                if (InMask(_c, a_layerMask) && Cast(_c, a_origin, _direction, a_half, a_maxDistance, out _hit))
                {
                    _hits.Add(_hit);
                }
            }
            _hits.Sort(delegate(RaycastHit a_a, RaycastHit a_b) { return a_a.distance.CompareTo(a_b.distance); });
            return _hits;
        }

        private static bool CastFirst(Vector3 a_origin, Vector3 a_direction, Vector3 a_half, out RaycastHit a_hit, float a_maxDistance, int a_layerMask)
        {
            List<RaycastHit> _hits = CastAll(a_origin, a_direction, a_half, a_maxDistance, a_layerMask);
            a_hit = _hits.Count > 0 ? _hits[0] : new RaycastHit();
            return _hits.Count > 0;
        }

        public static bool Raycast(Vector3 a_origin, Vector3 a_direction)
        {
            RaycastHit _hit;
            return CastFirst(a_origin, a_direction, Vector3.zero, out _hit, float.PositiveInfinity, DEFAULT_RAYCAST_LAYERS);
        }

        public static bool Raycast(Vector3 a_origin, Vector3 a_direction, float a_distance)
        {
            RaycastHit _hit;
            return CastFirst(a_origin, a_direction, Vector3.zero, out _hit, a_distance, DEFAULT_RAYCAST_LAYERS);
        }

        public static bool Raycast(Vector3 a_origin, Vector3 a_direction, out RaycastHit a_hitInfo)
        {
            return CastFirst(a_origin, a_direction, Vector3.zero, out a_hitInfo, float.PositiveInfinity, DEFAULT_RAYCAST_LAYERS);
        }

        public static bool Raycast(Vector3 a_origin, Vector3 a_direction, out RaycastHit a_hitInfo, float a_distance)
        {
            return CastFirst(a_origin, a_direction, Vector3.zero, out a_hitInfo, a_distance, DEFAULT_RAYCAST_LAYERS);
        }

        public static bool Raycast(Vector3 a_origin, Vector3 a_direction, out RaycastHit a_hitInfo, float a_distance, int a_layerMask)
        {
            return CastFirst(a_origin, a_direction, Vector3.zero, out a_hitInfo, a_distance, a_layerMask);
        }

        /// <summary>
        /// Unity gives RaycastAll hits in no set order. Here they come sorted nearest first,
        /// because of CastAll's sort.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 a_origin, Vector3 a_direction)
        {
            return CastAll(a_origin, a_direction, Vector3.zero, float.PositiveInfinity, DEFAULT_RAYCAST_LAYERS).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 a_origin, Vector3 a_direction, float a_distance)
        {
            return CastAll(a_origin, a_direction, Vector3.zero, a_distance, DEFAULT_RAYCAST_LAYERS).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 a_origin, Vector3 a_direction, float a_distance, int a_layerMask)
        {
            return CastAll(a_origin, a_direction, Vector3.zero, a_distance, a_layerMask).ToArray();
        }

        public static bool Linecast(Vector3 a_start, Vector3 a_end, int a_layerMask)
        {
            RaycastHit _hit;
            return Linecast(a_start, a_end, out _hit, a_layerMask);
        }

        public static bool Linecast(Vector3 a_start, Vector3 a_end, out RaycastHit a_hitInfo)
        {
            return Linecast(a_start, a_end, out a_hitInfo, DEFAULT_RAYCAST_LAYERS);
        }

        public static bool Linecast(Vector3 a_start, Vector3 a_end, out RaycastHit a_hitInfo, int a_layerMask)
        {
            Vector3 _line = a_end - a_start;
            return CastFirst(a_start, _line, Vector3.zero, out a_hitInfo, _line.magnitude, a_layerMask);
        }

        public static bool SphereCast(Vector3 a_origin, float a_radius, Vector3 a_direction, out RaycastHit a_hitInfo, float a_distance, int a_layerMask)
        {
            // The sphere is swept as the cube around it, so it can hit what Unity's sphere would
            // pass. For example, a radius 1 sphere moves along x from the origin past a box whose
            // near edge runs at y 0.9, z 0.9. The cube touches that edge and reports a hit, while
            // the real sphere stays about 1.27 from it and Unity reports nothing.
            return CastFirst(a_origin, a_direction, new Vector3(a_radius, a_radius, a_radius), out a_hitInfo, a_distance, a_layerMask);
        }

        public static RaycastHit[] SphereCastAll(Vector3 a_origin, float a_radius, Vector3 a_direction, float a_distance)
        {
            return CastAll(a_origin, a_direction, new Vector3(a_radius, a_radius, a_radius), a_distance, DEFAULT_RAYCAST_LAYERS).ToArray();
        }

        // The capsule is swept as the box around it.
        public static bool CapsuleCast(Vector3 a_point1, Vector3 a_point2, float a_radius, Vector3 a_direction, out RaycastHit a_hitInfo, float a_distance, int a_layerMask)
        {
            Vector3 _half = a_point2 - a_point1;
            _half = new Vector3(Mathf.Abs(_half.x), Mathf.Abs(_half.y), Mathf.Abs(_half.z)) * 0.5f + new Vector3(a_radius, a_radius, a_radius);
            return CastFirst((a_point1 + a_point2) * 0.5f, a_direction, _half, out a_hitInfo, a_distance, a_layerMask);
        }

        // Moves the box of a_self by a_motion one axis at a time (x, z, then y), stopping against the bounds of
        // live solid colliders outside a_self's object and its children that it does not already overlap.
        // Returns the motion made; a_hits gets what it stopped against.
        internal static Vector3 Sweep(Collider a_self, Vector3 a_motion, List<SweepHit> a_hits)
        {
            Transform _own = a_self.transform;
            List<Collider> _others = new List<Collider>();
            List<Bounds> _boxes = new List<Bounds>();
            foreach (Collider _c in LiveColliders())
            {
                if (_c.isTrigger || IsIgnored(a_self, _c) || IsWithin(_c.transform, _own))
                {
                    continue;
                }
                _others.Add(_c);
                _boxes.Add(_c.bounds);
            }
            Bounds _box = a_self.bounds;
            Vector3 _done = Vector3.zero;
            int[] _order = { 0, 2, 1 };
            foreach (int _a in _order)
            {
                float _d = a_motion[_a];
                if (_d == 0f)
                {
                    continue;
                }
                Vector3 _min = _box.min;
                Vector3 _max = _box.max;
                int _stop = -1;
                for (int _i = 0; _i < _others.Count; _i++)
                {
                    Vector3 _omin = _boxes[_i].min;
                    Vector3 _omax = _boxes[_i].max;
                    int _b = (_a + 1) % 3;
                    int _e = (_a + 2) % 3;
                    if (_min[_b] >= _omax[_b] - EPSILON || _max[_b] <= _omin[_b] + EPSILON || _min[_e] >= _omax[_e] - EPSILON || _max[_e] <= _omin[_e] + EPSILON)
                    {
                        continue;
                    }
                    if (Deeper(_box, _boxes[_i], _a, _d) && !(a_self is CharacterController && _others[_i] is CharacterController))
                    {
                        _d = 0f;
                        _stop = _i;
                        break;
                    }
                    if (_d > 0f)
                    {
                        float _gap = _omin[_a] - _max[_a];
                        if (_gap >= -EPSILON && _gap < _d)
                        {
                            _d = _gap;
                            _stop = _i;
                        }
                    }
                    else
                    {
                        float _gap = _omax[_a] - _min[_a];
                        if (_gap <= EPSILON && _gap > _d)
                        {
                            _d = _gap;
                            _stop = _i;
                        }
                    }
                }
                Vector3 _step = Vector3.zero;
                _step[_a] = _d;
                _box.center += _step;
                _done += _step;
                if (_stop >= 0 && a_hits != null)
                {
                    Bounds _other = _boxes[_stop];
                    SweepHit _hit = new SweepHit();
                    _hit.m_collider = _others[_stop];
                    _hit.m_axis = _a;
                    _hit.m_normal = Vector3.zero;
                    _hit.m_normal[_a] = a_motion[_a] > 0f ? -1f : 1f;
                    _hit.m_point = _other.ClosestPoint(_box.center);
                    _hit.m_point[_a] = a_motion[_a] > 0f ? _other.min[_a] : _other.max[_a];
                    a_hits.Add(_hit);
                }
            }
            return _done;
        }

        // True when a_box is inside a_other (which moved into it) and a_motion along a_axis, the
        // way out that is shortest, goes deeper towards a_other's middle: a body is pushed out of
        // what it is in, never further in.
        private static bool Deeper(Bounds a_box, Bounds a_other, int a_axis, float a_motion)
        {
            int _least = -1;
            float _leastDepth = float.PositiveInfinity;
            for (int _k = 0; _k < 3; _k++)
            {
                float _depth = Math.Min(a_box.max[_k] - a_other.min[_k], a_other.max[_k] - a_box.min[_k]);
                if (_depth <= EPSILON)
                {
                    return false;
                }
                if (_depth < _leastDepth)
                {
                    _leastDepth = _depth;
                    _least = _k;
                }
            }
            return _least == a_axis && (a_other.center[a_axis] - a_box.center[a_axis]) * a_motion > 0f;
        }

        // True when a_transform is a_root or below it.
        internal static bool IsWithin(Transform a_transform, Transform a_root)
        {
            for (Transform _t = a_transform; _t != null; _t = _t.parent)
            {
                if (_t == a_root)
                {
                    return true;
                }
            }
            return false;
        }

        // Called by the frame loop once a fixed step: steps the rigidbodies, then sends OnTriggerEnter/Stay/Exit
        // for pairs of live colliders, at least one a trigger, whose bounds overlap.
        internal static void UpdateTriggers()
        {
            float _dt = Time.fixedDeltaTime;
            foreach (Object _o in Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                Rigidbody _body = _o as Rigidbody;
                if (_body != null && _body.gameObject.activeInHierarchy)
                {
                    _body.Step(_dt);
                }
            }
            s_ignored.RemoveWhere(delegate(Pair a_pair) { return a_pair.m_a == null || a_pair.m_b == null; });

            List<Collider> _all = LiveColliders();
            Bounds[] _boxes = new Bounds[_all.Count];
            for (int _i = 0; _i < _all.Count; _i++)
            {
                _boxes[_i] = _all[_i].bounds;
            }
            List<Pair> _now = new List<Pair>();
            HashSet<Pair> _nowSet = new HashSet<Pair>();
            for (int _i = 0; _i < _all.Count; _i++)
            {
                for (int _j = _i + 1; _j < _all.Count; _j++)
                {
                    Collider _a = _all[_i];
                    Collider _b = _all[_j];
                    if ((_a.isTrigger || _b.isTrigger) && (Moves(_a) || Moves(_b)) && _a.gameObject != _b.gameObject && _boxes[_i].Intersects(_boxes[_j]) && !IsIgnored(_a, _b))
                    {
                        Pair _pair = new Pair(_a, _b);
                        _now.Add(_pair);
                        _nowSet.Add(_pair);
                    }
                }
            }
            List<Pair> _before = s_touching;
            HashSet<Pair> _beforeSet = s_touchingSet;
            s_touching = _now;
            s_touchingSet = _nowSet;
            foreach (Pair _pair in _before)
            {
                if (!_nowSet.Contains(_pair))
                {
                    SendBoth(_pair, "OnTriggerExit");
                }
            }
            foreach (Pair _pair in _now)
            {
                SendBoth(_pair, _beforeSet.Contains(_pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
        }

        // Two colliders of which neither has a body (a rigidbody above it, or a character controller) send no trigger messages
        private static bool Moves(Collider a_collider)
        {
            return a_collider is CharacterController || a_collider.AttachedBody() != null;
        }

        private static void SendBoth(Pair a_pair, string a_message)
        {
            Send(a_pair.m_a, a_pair.m_b, a_message);
            Send(a_pair.m_b, a_pair.m_a, a_message);
        }

        // To the collider's object, and to its rigidbody's object when that is another one; skips destroyed or inactive ones.
        private static void Send(Collider a_to, Collider a_other, string a_message)
        {
            if (a_to == null || !a_to.gameObject.activeInHierarchy)
            {
                return;
            }
            Rigidbody _body = a_to.AttachedBody();
            a_to.gameObject.SendMessage(a_message, a_other, SendMessageOptions.DontRequireReceiver);
            if (_body != null && _body.gameObject != a_to.gameObject && _body.gameObject.activeInHierarchy)
            {
                _body.gameObject.SendMessage(a_message, a_other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
