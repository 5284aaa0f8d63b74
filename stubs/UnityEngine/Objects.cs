// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    // Base of every engine object: a name, an id and Unity's "fake null" (a destroyed object equals null).
    public partial class Object
    {
        private static int s_nextId;
        private int m_instanceId = ++s_nextId;
        private string m_name = "";
        internal bool m_destroyed;

        /// <summary>
        /// In this base class a destroyed object's name can still be read and set. Unity throws
        /// when the name of a destroyed object is accessed.
        /// </summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string a_name)
        {
            m_name = a_name;
        }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        // A shallow copy with its own id (Instantiate of an asset that is not a GameObject).
        internal Object CloneAsset()
        {
            Object _copy = (Object)MemberwiseClone();
            _copy.m_instanceId = ++s_nextId;
            _copy.m_destroyed = false;
            return _copy;
        }

        // For an object made without running its constructor (a placeholder of a type without one).
        internal void InitializeRaw()
        {
            m_instanceId = ++s_nextId;
            m_name = "";
        }

        internal static bool IsNull(Object a_object)
        {
            return ReferenceEquals(a_object, null) || a_object.m_destroyed;
        }

        public static bool operator ==(Object a_a, Object a_b)
        {
            bool _aNull = IsNull(a_a);
            bool _bNull = IsNull(a_b);
            if (_aNull || _bNull)
            {
                return _aNull && _bNull;
            }
            return ReferenceEquals(a_a, a_b);
        }

        public static bool operator !=(Object a_a, Object a_b)
        {
            return !(a_a == a_b);
        }

        public static implicit operator bool(Object a_object)
        {
            return !IsNull(a_object);
        }

        public override bool Equals(object a_other)
        {
            Object _other = a_other as Object;
            if (_other is null && a_other != null)
            {
                return false;
            }
            return this == _other;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object a_original)
        {
            return Cloner.Instantiate(a_original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object a_original, Vector3 a_position, Quaternion a_rotation)
        {
            return Cloner.Instantiate(a_original, true, a_position, a_rotation);
        }

        public static void Destroy(Object a_object)
        {
            Loop.RequestDestroy(a_object, 0f);
        }

        public static void Destroy(Object a_object, float a_delay)
        {
            Loop.RequestDestroy(a_object, a_delay);
        }

        public static void DontDestroyOnLoad(Object a_object)
        {
            GameObject _go = a_object as GameObject ?? (a_object is Component _c ? _c.gameObject : null);
            if (_go != null)
            {
                _go.transform.root.gameObject.m_keepOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type a_type)
        {
            Object[] _all = FindObjectsOfType(a_type);
            return _all.Length > 0 ? _all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        // Objects of the type on active scene objects (components and game objects).
        public static Object[] FindObjectsOfType(Type a_type)
        {
            List<Object> _found = new List<Object>();
            foreach (GameObject _go in Loop.s_objects)
            {
                if (!_go.m_live)
                {
                    continue;
                }
                if (a_type.IsInstanceOfType(_go))
                {
                    _found.Add(_go);
                }
                foreach (Component _c in _go.m_components)
                {
                    if (!_c.m_destroyed && a_type.IsInstanceOfType(_c))
                    {
                        _found.Add(_c);
                    }
                }
            }
            return _found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), a_o => (T)a_o);
        }
    }

    public partial class YieldInstruction { }
    // A running coroutine: a stack of enumerators (nested IEnumerators run first) and what it waits for.
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal object m_waitingFor;
        internal float m_resumeTime;
        internal int m_lastStepFrame = -1;
    }
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float a_seconds)
        {
            m_seconds = a_seconds;
        }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    [AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed partial class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed partial class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type a_type) { m_Type0 = a_type; } }
}
