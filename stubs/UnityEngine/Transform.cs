// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    // Position, rotation and scale relative to the parent; world values are composed up the chain.
    public partial class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies scales axis by axis and ignores the parents' rotations; Unity's
            // lossyScale takes rotated parents into account, so a rotated parent with uneven scale
            // gives other values here than in Unity.
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // Setting the parent keeps the world position, rotation and (as far as it can) scale.
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        private void SetParent(Transform a_parent)
        {
            if (a_parent == m_parent)
            {
                return;
            }
            for (Transform _t = a_parent; _t != null; _t = _t.m_parent)
            {
                if (_t == this)
                {
                    return;
                }
            }
            Vector3 _position = position;
            Quaternion _rotation = rotation;
            Vector3 _scale = lossyScale;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = a_parent;
            if (m_parent != null)
            {
                m_parent.m_children.Add(this);
            }
            position = _position;
            rotation = _rotation;
            Vector3 _parentScale = m_parent == null ? Vector3.one : m_parent.lossyScale;
            m_localScale = new Vector3(Divide(_scale.x, _parentScale.x), Divide(_scale.y, _parentScale.y), Divide(_scale.z, _parentScale.z));
            Loop.ParentChanged(m_gameObject);
        }

        private static float Divide(float a_value, float a_by)
        {
            return a_by == 0f ? a_value : a_value / a_by;
        }

        public Transform root
        {
            get
            {
                Transform _t = this;
                while (_t.m_parent != null)
                {
                    _t = _t.m_parent;
                }
                return _t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int a_index)
        {
            return m_children[a_index];
        }

        // A child by name, or a path of names below this transform ("a/b"); inactive ones too.
        public Transform Find(string a_path)
        {
            Transform _t = this;
            foreach (string _part in a_path.Split('/'))
            {
                Transform _next = null;
                foreach (Transform _child in _t.m_children)
                {
                    if (!_child.m_destroyed && _child.name == _part)
                    {
                        _next = _child;
                        break;
                    }
                }
                if (_next == null)
                {
                    return null;
                }
                _t = _next;
            }
            return _t;
        }

        public Transform FindChild(string a_path)
        {
            return Find(a_path);
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 a_point)
        {
            Vector3 _p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, a_point);
            return m_parent == null ? _p : m_parent.TransformPoint(_p);
        }

        public Vector3 InverseTransformPoint(Vector3 a_point)
        {
            Vector3 _p = m_parent == null ? a_point : m_parent.InverseTransformPoint(a_point);
            _p = Quaternion.Inverse(m_localRotation) * (_p - m_localPosition);
            return new Vector3(Divide(_p.x, m_localScale.x), Divide(_p.y, m_localScale.y), Divide(_p.z, m_localScale.z));
        }

        public Vector3 TransformDirection(Vector3 a_direction)
        {
            return rotation * a_direction;
        }

        public void Translate(Vector3 a_translation)
        {
            Translate(a_translation, Space.Self);
        }

        public void Translate(Vector3 a_translation, Space a_space)
        {
            position += a_space == Space.World ? a_translation : TransformDirection(a_translation);
        }

        public void Translate(float a_x, float a_y, float a_z)
        {
            Translate(new Vector3(a_x, a_y, a_z), Space.Self);
        }

        public void Translate(float a_x, float a_y, float a_z, Space a_space)
        {
            Translate(new Vector3(a_x, a_y, a_z), a_space);
        }

        public void Rotate(float a_x, float a_y, float a_z)
        {
            Rotate(new Vector3(a_x, a_y, a_z), Space.Self);
        }

        public void Rotate(float a_x, float a_y, float a_z, Space a_space)
        {
            Rotate(new Vector3(a_x, a_y, a_z), a_space);
        }

        public void Rotate(Vector3 a_eulerAngles)
        {
            Rotate(a_eulerAngles, Space.Self);
        }

        public void Rotate(Vector3 a_eulerAngles, Space a_space)
        {
            ApplyRotation(Quaternion.Euler(a_eulerAngles), a_space);
        }

        public void Rotate(Vector3 a_axis, float a_angle)
        {
            Rotate(a_axis, a_angle, Space.Self);
        }

        public void Rotate(Vector3 a_axis, float a_angle, Space a_space)
        {
            ApplyRotation(Quaternion.AngleAxis(a_angle, a_axis), a_space);
        }

        private void ApplyRotation(Quaternion a_delta, Space a_space)
        {
            if (a_space == Space.Self)
            {
                m_localRotation = m_localRotation * a_delta;
            }
            else
            {
                rotation = a_delta * rotation;
            }
        }

        public void LookAt(Vector3 a_target)
        {
            LookAt(a_target, Vector3.up);
        }

        public void LookAt(Vector3 a_target, Vector3 a_up)
        {
            Vector3 _direction = a_target - position;
            if (_direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(_direction, a_up);
            }
        }

        public void LookAt(Transform a_target)
        {
            LookAt(a_target.position, Vector3.up);
        }
    }
}
