// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    // Instantiate: copies an object tree and its components' serialized fields, remapping
    // references that point inside the tree to the copies.
    internal static class Cloner
    {
        private const int MAX_DEPTH = 7;

        internal static Object Instantiate(Object a_original, bool a_place, Vector3 a_position, Quaternion a_rotation)
        {
            if (Object.IsNull(a_original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject _source = a_original as GameObject ?? (a_original as Component)?.gameObject;
            if (_source == null)
            {
                Object _copy = a_original.CloneAsset();
                _copy.name = a_original.name + "(Clone)";
                return _copy;
            }
            Dictionary<object, object> _map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> _pairs = new List<KeyValuePair<Component, Component>>();
            GameObject _root = CopyTree(_source, _map, _pairs);
            foreach (KeyValuePair<Component, Component> _pair in _pairs)
            {
                CopyFields(_pair.Key, _pair.Value, _map, 0);
            }
            _root.name = _source.name + "(Clone)";
            _root.m_transform.m_localPosition = a_place ? a_position : _source.m_transform.position;
            _root.m_transform.m_localRotation = a_place ? a_rotation : _source.m_transform.rotation;
            Loop.EnterScene(_root);
            return (Object)_map[a_original];
        }

        // The objects are built out of the scene, so their components get no messages yet.
        private static GameObject CopyTree(GameObject a_source, Dictionary<object, object> a_map, List<KeyValuePair<Component, Component>> a_pairs)
        {
            GameObject _copy = new GameObject(a_source.name, false);
            _copy.tag = a_source.tag;
            _copy.m_layer = a_source.m_layer;
            _copy.m_activeSelf = a_source.m_activeSelf;
            a_map[a_source] = _copy;
            a_map[a_source.m_transform] = _copy.m_transform;
            _copy.m_transform.m_localPosition = a_source.m_transform.m_localPosition;
            _copy.m_transform.m_localRotation = a_source.m_transform.m_localRotation;
            _copy.m_transform.m_localScale = a_source.m_transform.m_localScale;
            foreach (Component _c in a_source.m_components)
            {
                if (_c is Transform || _c.m_destroyed)
                {
                    continue;
                }
                Component _new = _copy.AddComponentSilently(_c.GetType());
                a_map[_c] = _new;
                a_pairs.Add(new KeyValuePair<Component, Component>(_c, _new));
            }
            foreach (Transform _child in a_source.m_transform.m_children)
            {
                if (_child.m_destroyed)
                {
                    continue;
                }
                GameObject _childCopy = CopyTree(_child.m_gameObject, a_map, a_pairs);
                _childCopy.m_transform.m_parent = _copy.m_transform;
                _copy.m_transform.m_children.Add(_childCopy.m_transform);
            }
            return _copy;
        }

        // Serialized fields: public or [SerializeField], not static, const, readonly or [NonSerialized].
        private static void CopyFields(object a_source, object a_target, Dictionary<object, object> a_map, int a_depth)
        {
            for (Type _t = a_source.GetType(); _t != null && _t != typeof(Object) && _t != typeof(object); _t = _t.BaseType)
            {
                foreach (FieldInfo _f in _t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (_f.IsInitOnly || _f.IsDefined(typeof(NonSerializedAttribute), false) || !(_f.IsPublic || _f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (TryCopy(_f.GetValue(a_source), _f.FieldType, a_map, a_depth, out object _value))
                    {
                        _f.SetValue(a_target, _value);
                    }
                }
            }
        }

        // False for values Unity does not serialize (dictionaries, delegates, interfaces, plain classes).
        private static bool TryCopy(object a_value, Type a_type, Dictionary<object, object> a_map, int a_depth, out object a_copy)
        {
            a_copy = a_value;
            if (typeof(Object).IsAssignableFrom(a_type))
            {
                if (a_value != null && a_map.TryGetValue(a_value, out object _mapped))
                {
                    a_copy = _mapped;
                }
                return true;
            }
            if (a_type.IsValueType || a_type == typeof(string))
            {
                return true;
            }
            if (a_depth >= MAX_DEPTH)
            {
                return false;
            }
            if (a_type.IsArray && a_type.GetArrayRank() == 1)
            {
                Type _element = a_type.GetElementType();
                // An element that is itself an array or List passes this test and is copied,
                // whereas Unity does not serialize nested collections and leaves such a field out.
                if (!IsSerializable(_element))
                {
                    return false;
                }
                if (a_value != null)
                {
                    Array _source = (Array)a_value;
                    Array _array = Array.CreateInstance(_element, _source.Length);
                    for (int _i = 0; _i < _source.Length; _i++)
                    {
                        TryCopy(_source.GetValue(_i), _element, a_map, a_depth + 1, out object _item);
                        _array.SetValue(_item, _i);
                    }
                    a_copy = _array;
                }
                return true;
            }
            if (a_type.IsGenericType && a_type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type _element = a_type.GetGenericArguments()[0];
                if (!IsSerializable(_element))
                {
                    return false;
                }
                if (a_value != null)
                {
                    IList _list = (IList)Activator.CreateInstance(a_type);
                    foreach (object _item in (IList)a_value)
                    {
                        TryCopy(_item, _element, a_map, a_depth + 1, out object _copied);
                        _list.Add(_copied);
                    }
                    a_copy = _list;
                }
                return true;
            }
            // A null field of a [Serializable] game class stays null in the copy, whereas Unity's
            // serializer fills it with a new empty instance.
            if (!IsSerializable(a_type))
            {
                return false;
            }
            // Engine value classes (curves, styles) are shared as they are; [Serializable] game classes are copied.
            if (a_value != null && a_type.Assembly != typeof(Object).Assembly)
            {
                object _new = New(a_value.GetType());
                CopyFields(a_value, _new, a_map, a_depth + 1);
                a_copy = _new;
            }
            // Because engine objects pass through as they are, setting keys on the clone's curve
            // changes the original's curve too, unlike Unity, where the copy holds a curve of its
            // own.
            return true;
        }

        private static bool IsSerializable(Type a_type)
        {
            if (a_type.IsValueType || a_type == typeof(string) || typeof(Object).IsAssignableFrom(a_type))
            {
                return true;
            }
            if (a_type.IsArray || (a_type.IsGenericType && a_type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                return true;
            }
            if (a_type.IsInterface || a_type.IsAbstract || typeof(Delegate).IsAssignableFrom(a_type))
            {
                return false;
            }
            if (a_type.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            return a_type.IsDefined(typeof(SerializableAttribute), false) && a_type.Assembly != typeof(object).Assembly;
        }

        internal static object New(Type a_type)
        {
            try
            {
                return Activator.CreateInstance(a_type, true);
            }
            catch (MissingMethodException)
            {
                object _raw = RuntimeHelpers.GetUninitializedObject(a_type);
                (_raw as Object)?.InitializeRaw();
                return _raw;
            }
        }
    }
}
