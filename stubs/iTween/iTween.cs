// A stand-in for iTween (Pixelplacement's tweening script): only the members the game and its samples call.
// Each tween is an iTween component on its target that moves, rotates or counts over frames in its Update.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs each tween as an iTween component added to its target. The static starters copy the
/// arguments with lower-case keys, remove older moves or rotations on the same object, and set
/// delay, time, ease and loop. Update waits out the delay and takes the starting values in Begin.
/// Each frame after that it eases the elapsed fraction, applies it to the transform and sends
/// onupdate. At the end it sends oncomplete, then the component either destroys itself or starts
/// over. Paths become Catmull-Rom curves, with a control point added beyond each end.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutQuad,
        easeOutCubic,
        easeOutExpo,
        easeInOutSine,
        easeInOutExpo,
        easeInOutBack
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private enum Kind
    {
        MoveTo,
        MoveBy,
        RotateTo,
        RotateBy,
        ValueTo
    }

    private Kind m_kind;
    private Hashtable m_args;
    private bool m_started;
    private bool m_reverse;
    private float m_delay;
    private float m_time;
    private float m_runningTime;
    private EaseType m_easeType;
    private LoopType m_loopType;
    private bool m_isLocal;
    private Vector3 m_from;
    private Vector3 m_to;
    private Vector3[] m_controlPoints;
    private Quaternion m_startRotation;

    /// <summary>
    /// An odd number of arguments drops the last item silently in this stub, whereas iTween logs an
    /// error and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] a_args)
    {
        Hashtable _hash = new Hashtable(a_args.Length / 2);
        for (int i = 0; i + 1 < a_args.Length; i += 2)
        {
            _hash[a_args[i]] = a_args[i + 1];
        }
        return _hash;
    }

    // To "position" (or the "x"/"y"/"z" given), or along "path"; "islocal" for local space.
    public static void MoveTo(GameObject a_target, Hashtable a_args)
    {
        Launch(a_target, a_args, Kind.MoveTo);
    }

    // By "amount" (or the "x"/"y"/"z" given) along the target's own axes.
    public static void MoveBy(GameObject a_target, Hashtable a_args)
    {
        Launch(a_target, a_args, Kind.MoveBy);
    }

    // To the euler angles "rotation" (or the "x"/"y"/"z" given), the short way round.
    public static void RotateTo(GameObject a_target, Hashtable a_args)
    {
        Launch(a_target, a_args, Kind.RotateTo);
    }

    // By "amount" (or the "x"/"y"/"z" given) in whole turns about the target's own axes.
    public static void RotateBy(GameObject a_target, Hashtable a_args)
    {
        Launch(a_target, a_args, Kind.RotateBy);
    }

    // Counts "from" to "to", handing each value to "onupdate".
    public static void ValueTo(GameObject a_target, Hashtable a_args)
    {
        Launch(a_target, a_args, Kind.ValueTo);
    }

    public static void Stop(GameObject a_target)
    {
        foreach (iTween _tween in a_target.GetComponents<iTween>())
        {
            _tween.Dispose();
        }
    }

    // Length of the smooth curve through the points.
    public static float PathLength(Vector3[] a_path)
    {
        Vector3[] _points = ControlPoints(a_path);
        int _steps = a_path.Length * 20;
        float _length = 0.0f;
        Vector3 _previous = Interpolate(_points, 0.0f);
        for (int i = 1; i <= _steps; ++i)
        {
            Vector3 _point = Interpolate(_points, (float)i / _steps);
            _length += Vector3.Distance(_previous, _point);
            _previous = _point;
        }
        return _length;
    }

    // The point at a_percent (0 to 1) along the smooth curve through the points.
    public static Vector3 PointOnPath(Vector3[] a_path, float a_percent)
    {
        return Interpolate(ControlPoints(a_path), a_percent);
    }

    public static void PutOnPath(GameObject a_target, Vector3[] a_path, float a_percent)
    {
        a_target.transform.position = PointOnPath(a_path, a_percent);
    }

    /// <summary>
    /// Keys other than those read in this stub are ignored here, such as "onstart", "orienttopath",
    /// "space" and "ignoretimescale", all of which iTween honours. Time also always runs on
    /// Time.deltaTime.
    /// </summary>
    private static void Launch(GameObject a_target, Hashtable a_args, Kind a_kind)
    {
        // Keys are read without regard to case; a newer move or rotation replaces an older one on the same object.
        Hashtable _args = new Hashtable();
        foreach (DictionaryEntry _entry in a_args)
        {
            _args[_entry.Key.ToString().ToLowerInvariant()] = _entry.Value;
        }
        if (a_kind != Kind.ValueTo)
        {
            foreach (iTween _other in a_target.GetComponents<iTween>())
            {
                if (_other.m_kind != Kind.ValueTo && IsMove(_other.m_kind) == IsMove(a_kind))
                {
                    _other.Dispose();
                }
            }
        }

        iTween _tween = a_target.AddComponent<iTween>();
        _tween.m_kind = a_kind;
        _tween.m_args = _args;
        _tween.m_delay = GetFloat(_args, "delay", 0.0f);
        _tween.m_time = GetFloat(_args, "time", 1.0f);
        _tween.m_easeType = GetEnum(_args, "easetype", EaseType.easeOutExpo);
        _tween.m_loopType = GetEnum(_args, "looptype", LoopType.none);
        _tween.m_isLocal = _args["islocal"] is bool _local && _local;
    }

    private void Update()
    {
        if (!m_started)
        {
            m_delay -= Time.deltaTime;
            if (m_delay > 0.0f)
            {
                return;
            }
            Begin();
        }

        m_runningTime += Time.deltaTime;
        if (m_runningTime < m_time)
        {
            Apply(m_runningTime / m_time);
            return;
        }

        Apply(1.0f);
        Call("oncomplete", m_args["oncompleteparams"]);
        if (m_loopType == LoopType.none)
        {
            Dispose();
            return;
        }
        m_runningTime = 0.0f;
        if (m_loopType == LoopType.pingPong)
        {
            m_reverse = !m_reverse;
        }
    }

    // Takes the starting values once the delay is over, and the time from "speed" where given.
    private void Begin()
    {
        m_started = true;
        Transform _transform = transform;
        float _distance = 0.0f;
        switch (m_kind)
        {
            case Kind.MoveTo:
                m_from = m_isLocal ? _transform.localPosition : _transform.position;
                if (m_args["path"] is Vector3[] _path)
                {
                    bool _fromHere = !(m_args["movetopath"] is bool _moveToPath) || _moveToPath;
                    Vector3[] _points = new Vector3[_path.Length + (_fromHere ? 1 : 0)];
                    if (_fromHere)
                    {
                        _points[0] = m_from;
                    }
                    _path.CopyTo(_points, _fromHere ? 1 : 0);
                    m_controlPoints = ControlPoints(_points);
                    _distance = PathLength(_points);
                }
                else
                {
                    m_to = Target(m_args["position"], m_from);
                    _distance = Vector3.Distance(m_from, m_to);
                }
                break;
            case Kind.MoveBy:
                m_from = _transform.position;
                m_to = m_from + _transform.TransformDirection(Target(m_args["amount"], Vector3.zero));
                _distance = Vector3.Distance(m_from, m_to);
                break;
            case Kind.RotateTo:
                m_from = m_isLocal ? _transform.localEulerAngles : _transform.eulerAngles;
                m_to = Target(m_args["rotation"], m_from);
                m_to = new Vector3(m_from.x + Mathf.DeltaAngle(m_from.x, m_to.x), m_from.y + Mathf.DeltaAngle(m_from.y, m_to.y), m_from.z + Mathf.DeltaAngle(m_from.z, m_to.z));
                _distance = Vector3.Distance(m_from, m_to);
                break;
            case Kind.RotateBy:
                m_startRotation = _transform.rotation;
                m_from = Vector3.zero;
                m_to = Target(m_args["amount"], Vector3.zero) * 360.0f;
                _distance = m_to.magnitude;
                break;
            case Kind.ValueTo:
                // Only values that convert to float are counted in this stub, while iTween's
                // ValueTo also counts Vector2, Vector3, Color and Rect values.
                m_from = new Vector3(GetFloat(m_args, "from", 0.0f), 0.0f, 0.0f);
                m_to = new Vector3(GetFloat(m_args, "to", 0.0f), 0.0f, 0.0f);
                _distance = Mathf.Abs(m_to.x - m_from.x);
                break;
        }
        if (m_args.ContainsKey("speed"))
        {
            m_time = _distance / GetFloat(m_args, "speed", 1.0f);
        }
    }

    // Puts the target where it is at this fraction of the tween.
    private void Apply(float a_percent)
    {
        float _eased = Ease(m_easeType, m_reverse ? 1.0f - a_percent : a_percent);
        Vector3 _value = m_from + (m_to - m_from) * _eased;
        Transform _transform = transform;
        switch (m_kind)
        {
            case Kind.MoveTo:
                if (m_controlPoints != null)
                {
                    _value = Interpolate(m_controlPoints, Mathf.Clamp01(_eased));
                }
                if (m_isLocal)
                {
                    _transform.localPosition = _value;
                }
                else
                {
                    _transform.position = _value;
                }
                break;
            case Kind.MoveBy:
                _transform.position = _value;
                break;
            case Kind.RotateTo:
                if (m_isLocal)
                {
                    _transform.localEulerAngles = _value;
                }
                else
                {
                    _transform.eulerAngles = _value;
                }
                break;
            case Kind.RotateBy:
                _transform.rotation = m_startRotation * Quaternion.Euler(_value);
                break;
        }
        Call("onupdate", m_kind == Kind.ValueTo ? _value.x : m_args["onupdateparams"]);
    }

    // Sends the named callback to its target ("<name>target", else this object), with a_value if there is one.
    private void Call(string a_callback, object a_value)
    {
        if (!(m_args[a_callback] is string _method))
        {
            return;
        }
        GameObject _target = m_args[a_callback + "target"] as GameObject ?? gameObject;
        if (a_value != null)
        {
            _target.SendMessage(_method, a_value, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            _target.SendMessage(_method, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Dispose()
    {
        enabled = false;
        Destroy(this);
    }

    private static bool IsMove(Kind a_kind)
    {
        return a_kind == Kind.MoveTo || a_kind == Kind.MoveBy;
    }

    // A Vector3 value, or a start value with the "x"/"y"/"z" given in place of its parts.
    private Vector3 Target(object a_value, Vector3 a_start)
    {
        if (a_value is Vector3 _vector)
        {
            return _vector;
        }
        return new Vector3(GetFloat(m_args, "x", a_start.x), GetFloat(m_args, "y", a_start.y), GetFloat(m_args, "z", a_start.z));
    }

    private static float GetFloat(Hashtable a_args, string a_key, float a_default)
    {
        object _value = a_args[a_key];
        return _value == null ? a_default : Convert.ToSingle(_value);
    }

    private static T GetEnum<T>(Hashtable a_args, string a_key, T a_default) where T : struct
    {
        object _value = a_args[a_key];
        if (_value is T _typed)
        {
            return _typed;
        }
        return _value is string _name && Enum.TryParse(_name, true, out T _parsed) ? _parsed : a_default;
    }

    private static float Ease(EaseType a_type, float a_t)
    {
        switch (a_type)
        {
            case EaseType.easeOutQuad:
                return 1.0f - (1.0f - a_t) * (1.0f - a_t);
            case EaseType.easeOutCubic:
                return 1.0f - Mathf.Pow(1.0f - a_t, 3.0f);
            case EaseType.easeOutExpo:
                return a_t >= 1.0f ? 1.0f : 1.0f - Mathf.Pow(2.0f, -10.0f * a_t);
            case EaseType.easeInOutSine:
                return 0.5f - 0.5f * Mathf.Cos(Mathf.PI * a_t);
            case EaseType.easeInOutExpo:
                if (a_t <= 0.0f || a_t >= 1.0f)
                {
                    return Mathf.Clamp01(a_t);
                }
                return a_t < 0.5f ? 0.5f * Mathf.Pow(2.0f, 20.0f * a_t - 10.0f) : 1.0f - 0.5f * Mathf.Pow(2.0f, 10.0f - 20.0f * a_t);
            case EaseType.easeInOutBack:
                // Overshoots a little at both ends.
                const float OVERSHOOT = 1.70158f * 1.525f;
                float _u = 2.0f * a_t;
                if (_u < 1.0f)
                {
                    return 0.5f * _u * _u * ((OVERSHOOT + 1.0f) * _u - OVERSHOOT);
                }
                _u -= 2.0f;
                return 0.5f * (_u * _u * ((OVERSHOOT + 1.0f) * _u + OVERSHOOT) + 2.0f);
            default:
                return a_t;
        }
    }

    // The path with a point added beyond each end (or wrapped round, for a closed path) to steer the curve.
    private static Vector3[] ControlPoints(Vector3[] a_path)
    {
        int _count = a_path.Length;
        Vector3[] _points = new Vector3[_count + 2];
        a_path.CopyTo(_points, 1);
        if (_count > 2 && a_path[0] == a_path[_count - 1])
        {
            _points[0] = a_path[_count - 2];
            _points[_count + 1] = a_path[1];
        }
        else
        {
            _points[0] = a_path[0] + (a_path[0] - a_path[Mathf.Min(1, _count - 1)]);
            _points[_count + 1] = a_path[_count - 1] + (a_path[_count - 1] - a_path[Mathf.Max(_count - 2, 0)]);
        }
        return _points;
    }

    // Catmull-Rom curve through the control points, a_t running 0 to 1 over its sections.
    private static Vector3 Interpolate(Vector3[] a_points, float a_t)
    {
        int _sections = Mathf.Max(a_points.Length - 3, 1);
        int _section = Mathf.Min(Mathf.FloorToInt(a_t * _sections), _sections - 1);
        float _u = a_t * _sections - _section;
        Vector3 _a = a_points[_section];
        Vector3 _b = a_points[Mathf.Min(_section + 1, a_points.Length - 1)];
        Vector3 _c = a_points[Mathf.Min(_section + 2, a_points.Length - 1)];
        Vector3 _d = a_points[Mathf.Min(_section + 3, a_points.Length - 1)];
        return 0.5f * ((-_a + 3.0f * _b - 3.0f * _c + _d) * (_u * _u * _u) + (2.0f * _a - 5.0f * _b + 4.0f * _c - _d) * (_u * _u) + (-_a + _c) * _u + 2.0f * _b);
    }
}
