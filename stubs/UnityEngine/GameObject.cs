// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    // A named, tagged node of the scene with its components; its Transform holds the hierarchy.
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        private string m_tag = "Untagged";
        internal int m_layer;
        internal bool m_activeSelf = true;
        // In the scene (gets messages, Find* sees it) rather than an asset such as a prefab.
        internal bool m_inScene;
        // In the scene and active in the hierarchy, as last told to its behaviours.
        internal bool m_live;
        internal bool m_keepOnLoad;

        public GameObject() : this("New Game Object", true)
        {
        }

        public GameObject(string a_name) : this(a_name, true)
        {
        }

        internal GameObject(string a_name, bool a_inScene)
        {
            name = a_name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (a_inScene)
            {
                Loop.EnterScene(this);
            }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }

        public string tag
        {
            get { return m_tag; }
            // Any string is kept here, while Unity throws when the tag is not defined in its tag
            // manager.
            set { m_tag = value; }
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is kept here, while Unity reports an error for a layer outside 0 to 31.
            set { m_layer = value; }
        }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform _parent = m_transform.m_parent;
                return m_activeSelf && (_parent == null || _parent.m_gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool a_value)
        {
            if (m_activeSelf == a_value)
            {
                return;
            }
            m_activeSelf = a_value;
            Loop.UpdateLive(this);
        }

        public bool CompareTag(string a_tag)
        {
            return m_tag == a_tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type a_type)
        {
            foreach (RequireComponent _require in a_type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only m_Type0 is read, so a RequireComponent naming two or three types adds just
                // the first here. Unity adds each type it names.
                if (_require.m_Type0 != null && GetComponent(_require.m_Type0) == null)
                {
                    AddComponent(_require.m_Type0);
                }
            }
            Component _component = AddComponentSilently(a_type);
            if (m_live)
            {
                Loop.ComponentAdded(_component);
            }
            return _component;
        }

        // Attaches a new instance without messages (used by Instantiate, which sends them later).
        internal Component AddComponentSilently(Type a_type)
        {
            Component _component = (Component)Activator.CreateInstance(a_type, true);
            _component.m_gameObject = this;
            m_components.Add(_component);
            return _component;
        }

        public T GetComponent<T>()
        {
            foreach (Component _c in m_components)
            {
                if (_c is T _t && !_c.m_destroyed)
                {
                    return _t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type a_type)
        {
            foreach (Component _c in m_components)
            {
                if (a_type.IsInstanceOfType(_c) && !_c.m_destroyed)
                {
                    return _c;
                }
            }
            return null;
        }

        // By class name: the component's type or one of its base types carries that name.
        public Component GetComponent(string a_type)
        {
            foreach (Component _c in m_components)
            {
                for (Type _t = _c.GetType(); _t != null && !_c.m_destroyed; _t = _t.BaseType)
                {
                    if (_t.Name == a_type)
                    {
                        return _c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> _found = new List<T>();
            Collect(this, false, true, _found);
            return _found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            List<T> _found = new List<T>();
            Collect(this, true, false, _found);
            return _found.Count > 0 ? _found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool a_includeInactive)
        {
            List<T> _found = new List<T>();
            Collect(this, true, a_includeInactive, _found);
            return _found.ToArray();
        }

        // Depth first, this object before its children; inactive objects only when asked.
        private static void Collect<T>(GameObject a_go, bool a_children, bool a_includeInactive, List<T> a_found)
        {
            if (!a_includeInactive && !a_go.activeInHierarchy)
            {
                return;
            }
            foreach (Component _c in a_go.m_components)
            {
                if (_c is T _t && !_c.m_destroyed)
                {
                    a_found.Add(_t);
                }
            }
            if (a_children)
            {
                foreach (Transform _child in a_go.m_transform.m_children)
                {
                    Collect(_child.m_gameObject, true, a_includeInactive, a_found);
                }
            }
        }

        public void SendMessage(string a_method)
        {
            SendMessage(a_method, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string a_method, object a_value)
        {
            SendMessage(a_method, a_value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string a_method, SendMessageOptions a_options)
        {
            SendMessage(a_method, null, a_options);
        }

        public void SendMessage(string a_method, object a_value, SendMessageOptions a_options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool _received = false;
            foreach (Component _c in m_components.ToArray())
            {
                if (_c is MonoBehaviour _mb && !_c.m_destroyed)
                {
                    _received |= Messages.Send(_mb, a_method, a_value);
                }
            }
            if (!_received && a_options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + a_method + " has no receiver!");
            }
        }

        // Active scene object by name, or by a path of names from a root object ("a/b").
        public static GameObject Find(string a_name)
        {
            // Trim drops a leading '/', so "/a" matches any live object named a. In Unity, a
            // leading '/' matches only a root object.
            string[] _parts = a_name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject _go in Loop.s_objects)
            {
                if (!_go.m_live || _go.name != _parts[0])
                {
                    continue;
                }
                if (_parts.Length == 1)
                {
                    return _go;
                }
                if (_go.m_transform.m_parent == null)
                {
                    Transform _found = _go.m_transform.Find(_parts[1]);
                    if (_found != null && _found.gameObject.activeInHierarchy)
                    {
                        return _found.gameObject;
                    }
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string a_tag)
        {
            return FindGameObjectWithTag(a_tag);
        }

        /// <summary>
        /// A tag that is not defined gives null here, and FindGameObjectsWithTag gives an empty
        /// array. Unity throws for both.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string a_tag)
        {
            foreach (GameObject _go in Loop.s_objects)
            {
                if (_go.m_live && _go.m_tag == a_tag)
                {
                    return _go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string a_tag)
        {
            List<GameObject> _found = new List<GameObject>();
            foreach (GameObject _go in Loop.s_objects)
            {
                if (_go.m_live && _go.m_tag == a_tag)
                {
                    _found.Add(_go);
                }
            }
            return _found.ToArray();
        }

        // Unity 4 shortcut properties.
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
    }
}
