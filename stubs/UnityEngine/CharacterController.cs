// A stand-in for the Unity engine: the character controller, an upright capsule moved by Move (physics area).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public partial class CharacterController : Collider
    {
        [SerializeField] private Vector3 m_center = Vector3.zero;
        [SerializeField] private float m_radius = 0.5f;
        [SerializeField] private float m_height = 2f;
        private CollisionFlags m_collisionFlags = CollisionFlags.None;
        private Vector3 m_velocity = Vector3.zero;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public float radius { get { return m_radius; } set { m_radius = value; } }
        public float height { get { return m_height; } set { m_height = value; } }
        public CollisionFlags collisionFlags { get { return m_collisionFlags; } }
        public bool isGrounded { get { return (m_collisionFlags & CollisionFlags.Below) != 0; } }
        public Vector3 velocity { get { return m_velocity; } }

        // Upright whatever the transform's rotation.
        internal override Vector3 LocalHalfSize(Vector3 a_scale)
        {
            return CapsuleCollider.CapsuleHalfSize(m_radius, m_height, 1, a_scale);
        }

        internal override Vector3 WorldCenter(Transform a_transform)
        {
            return a_transform.position + Vector3.Scale(m_center, a_transform.lossyScale);
        }

        internal override Vector3 Rotated(Quaternion a_rotation, Vector3 a_half)
        {
            return a_half;
        }

        // Moves the transform by a_motion, stopping against solid colliders; sends OnControllerColliderHit for each stop.
        public CollisionFlags Move(Vector3 a_motion)
        {
            if (!IsLive())
            {
                return CollisionFlags.None;
            }
            List<Physics.SweepHit> _hits = new List<Physics.SweepHit>();
            Vector3 _done = Physics.Sweep(this, a_motion, _hits);
            transform.position += _done;
            float _dt = Time.deltaTime;
            m_velocity = _dt > 0f ? _done / _dt : Vector3.zero;
            m_collisionFlags = CollisionFlags.None;
            foreach (Physics.SweepHit _hit in _hits)
            {
                if (_hit.m_axis != 1)
                {
                    m_collisionFlags |= CollisionFlags.Sides;
                }
                else
                {
                    m_collisionFlags |= _hit.m_normal.y > 0f ? CollisionFlags.Below : CollisionFlags.Above;
                }
            }
            foreach (Physics.SweepHit _hit in _hits)
            {
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(this, _hit.m_collider, _hit.m_point, _hit.m_normal), SendMessageOptions.DontRequireReceiver);
            }
            return m_collisionFlags;
        }
    }

    public partial class ControllerColliderHit
    {
        private Collider m_collider;
        private Vector3 m_point;
        private Vector3 m_normal;

        /// <summary>
        /// The controller argument is dropped, and this hit has no controller, moveDirection or
        /// moveLength, all of which Unity's ControllerColliderHit gives.
        /// </summary>
        internal ControllerColliderHit(CharacterController a_controller, Collider a_collider, Vector3 a_point, Vector3 a_normal)
        {
            m_collider = a_collider;
            m_point = a_point;
            m_normal = a_normal;
        }

        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider.transform; } }
        public Vector3 point { get { return m_point; } }
        public Vector3 normal { get { return m_normal; } }
    }
}
