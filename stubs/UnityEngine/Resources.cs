// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    // Assets by path: what the host registered, else a blank placeholder of the asked type named
    // after the path (a GameObject asset when no type is asked). The same path gives the same asset.
    public static partial class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> s_registered = new List<KeyValuePair<string, Object>>();
        private static readonly Dictionary<(string, Type), Object> s_placeholders = new Dictionary<(string, Type), Object>();

        private static string Normalize(string a_path)
        {
            return a_path.Replace('\\', '/').Trim().Trim('/');
        }

        internal static void Register(string a_path, Object a_asset)
        {
            s_registered.Add(new KeyValuePair<string, Object>(Normalize(a_path), a_asset));
        }

        internal static void Clear()
        {
            s_registered.Clear();
            s_placeholders.Clear();
        }

        public static Object Load(string a_path)
        {
            return Load(a_path, null);
        }

        public static T Load<T>(string a_path) where T : Object
        {
            return (T)Load(a_path, typeof(T));
        }

        public static Object Load(string a_path, Type a_type)
        {
            string _path = Normalize(a_path);
            for (int _i = s_registered.Count - 1; _i >= 0; _i--)
            {
                if (s_registered[_i].Key == _path && (a_type == null || a_type.IsInstanceOfType(s_registered[_i].Value)))
                {
                    return s_registered[_i].Value;
                }
            }
            // A path with no matching registered asset falls through to a cached placeholder here,
            // where Unity's Resources.Load gives null.
            Type _type = a_type ?? typeof(GameObject);
            if (!s_placeholders.TryGetValue((_path, _type), out Object _placeholder))
            {
                _placeholder = Placeholder(_path.Substring(_path.LastIndexOf('/') + 1), _type);
                s_placeholders[(_path, _type)] = _placeholder;
            }
            return _placeholder;
        }

        internal static Object Placeholder(string a_name, Type a_type)
        {
            if (a_type == typeof(GameObject) || a_type == typeof(Object))
            {
                return new GameObject(a_name, false);
            }
            if (a_type.IsAbstract)
            {
                return null;
            }
            Object _asset = (Object)Cloner.New(a_type);
            _asset.name = a_name;
            return _asset;
        }

        public static Object[] LoadAll(string a_path)
        {
            return LoadAll(a_path, typeof(Object));
        }

        public static T[] LoadAll<T>(string a_path) where T : Object
        {
            return Array.ConvertAll(LoadAll(a_path, typeof(T)), a_o => (T)a_o);
        }

        // Registered assets in that folder or below it.
        public static Object[] LoadAll(string a_path, Type a_type)
        {
            string _path = Normalize(a_path);
            List<Object> _found = new List<Object>();
            foreach (KeyValuePair<string, Object> _entry in s_registered)
            {
                bool _inside = _path.Length == 0 || _entry.Key == _path || _entry.Key.StartsWith(_path + "/");
                if (_inside && a_type.IsInstanceOfType(_entry.Value))
                {
                    _found.Add(_entry.Value);
                }
            }
            return _found.ToArray();
        }
    }
}
