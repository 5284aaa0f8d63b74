// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    // Finds a script's message methods by name (public or not, on its type and base types) and calls them.
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> s_tables = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal MethodInfo m_awake;
        internal MethodInfo m_onEnable;
        internal MethodInfo m_start;
        internal MethodInfo m_update;
        internal MethodInfo m_lateUpdate;
        internal MethodInfo m_fixedUpdate;
        internal MethodInfo m_onGUI;
        internal MethodInfo m_onDisable;
        internal MethodInfo m_onDestroy;

        internal static Messages For(Type a_type)
        {
            if (!s_tables.TryGetValue(a_type, out Messages _table))
            {
                _table = new Messages();
                _table.m_awake = Find(a_type, "Awake", false);
                _table.m_onEnable = Find(a_type, "OnEnable", false);
                _table.m_start = Find(a_type, "Start", false);
                _table.m_update = Find(a_type, "Update", false);
                _table.m_lateUpdate = Find(a_type, "LateUpdate", false);
                _table.m_fixedUpdate = Find(a_type, "FixedUpdate", false);
                _table.m_onGUI = Find(a_type, "OnGUI", false);
                _table.m_onDisable = Find(a_type, "OnDisable", false);
                _table.m_onDestroy = Find(a_type, "OnDestroy", false);
                s_tables[a_type] = _table;
            }
            return _table;
        }

        // The most derived method of that name: without an argument, one taking none; with one, one
        // taking a parameter, else one taking none.
        internal static MethodInfo Find(Type a_type, string a_name, bool a_withArgument)
        {
            (Type, string, bool) _key = (a_type, a_name, a_withArgument);
            if (s_methods.TryGetValue(_key, out MethodInfo _found))
            {
                return _found;
            }
            MethodInfo _fallback = null;
            for (Type _t = a_type; _t != null && _t != typeof(MonoBehaviour) && _found == null; _t = _t.BaseType)
            {
                foreach (MethodInfo _m in _t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int _count = _m.GetParameters().Length;
                    if (_m.Name != a_name || _m.IsGenericMethodDefinition || _count > 1)
                    {
                        continue;
                    }
                    if ((_count == 1) == a_withArgument)
                    {
                        _found = _m;
                        break;
                    }
                    if (a_withArgument)
                    {
                        _fallback = _fallback ?? _m;
                    }
                }
            }
            _found = _found ?? _fallback;
            s_methods[_key] = _found;
            return _found;
        }

        // Calls the method, logging (as Unity does) rather than throwing what it throws.
        internal static object Invoke(MonoBehaviour a_target, MethodInfo a_method, object a_value)
        {
            object[] _arguments = null;
            ParameterInfo[] _parameters = a_method.GetParameters();
            if (_parameters.Length == 1)
            {
                Type _type = _parameters[0].ParameterType;
                _arguments = new[] { a_value ?? (_type.IsValueType ? Activator.CreateInstance(_type) : null) };
            }
            try
            {
                return a_method.Invoke(a_target, _arguments);
            }
            catch (TargetInvocationException _e)
            {
                Debug.LogException(_e.InnerException ?? _e);
            }
            catch (ArgumentException _e)
            {
                Debug.LogException(_e);
            }
            return null;
        }

        // Calls a message; one returning an IEnumerator is run as a coroutine. False when there is none.
        internal static bool Send(MonoBehaviour a_target, string a_name, object a_value)
        {
            MethodInfo _method = Find(a_target.GetType(), a_name, a_value != null);
            if (_method == null)
            {
                return false;
            }
            if (Invoke(a_target, _method, a_value) is IEnumerator _routine)
            {
                Loop.StartCoroutine(a_target, _routine, a_name);
            }
            return true;
        }

        // Calls a method by name (StartCoroutine, Invoke) and returns its result.
        internal static object Call(MonoBehaviour a_target, string a_name, object a_value, bool a_logMissing)
        {
            MethodInfo _method = Find(a_target.GetType(), a_name, a_value != null);
            if (_method == null)
            {
                if (a_logMissing)
                {
                    Debug.LogError("Method " + a_target.GetType().Name + "." + a_name + " not found.");
                }
                return null;
            }
            return Invoke(a_target, _method, a_value);
        }
    }
}
