// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    // A part attached to a GameObject; everything it reads about its object goes through the object.
    public partial class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_gameObject != null ? m_gameObject.name : base.GetName();
        }

        internal override void SetName(string a_name)
        {
            if (m_gameObject != null)
            {
                m_gameObject.name = a_name;
            }
            else
            {
                base.SetName(a_name);
            }
        }

        public bool CompareTag(string a_tag)
        {
            return m_gameObject.CompareTag(a_tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type a_type)
        {
            return m_gameObject.GetComponent(a_type);
        }

        public Component GetComponent(string a_type)
        {
            return m_gameObject.GetComponent(a_type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool a_includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(a_includeInactive);
        }

        public void SendMessage(string a_method)
        {
            m_gameObject.SendMessage(a_method);
        }

        public void SendMessage(string a_method, object a_value)
        {
            m_gameObject.SendMessage(a_method, a_value);
        }

        public void SendMessage(string a_method, object a_value, SendMessageOptions a_options)
        {
            m_gameObject.SendMessage(a_method, a_value, a_options);
        }

        // Unity 4 shortcut properties.
        public Collider collider { get { return m_gameObject.collider; } }
        public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
        public Renderer renderer { get { return m_gameObject.renderer; } }
        public Animation animation { get { return m_gameObject.animation; } }
        public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
        public Camera camera { get { return m_gameObject.camera; } }
        public GUIText guiText { get { return m_gameObject.guiText; } }
    }

    // A component that can be switched on and off; MonoBehaviours get OnEnable/OnDisable for it.
    public partial class Behaviour : Component
    {
        [SerializeField] internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (this is MonoBehaviour _mb)
                {
                    Loop.EnabledChanged(_mb);
                }
            }
        }
    }
}
