// A stand-in for the Unity engine: the rigidbody, stepped once a fixed step by Physics.UpdateTriggers (physics area).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public partial class Rigidbody : Component
    {
        private const float MAX_ANGULAR_VELOCITY = 7f;

        private Vector3 m_velocity = Vector3.zero;
        private Vector3 m_angularVelocity = Vector3.zero;
        // Accelerations from Force and Acceleration modes, applied at the next step.
        private Vector3 m_acceleration = Vector3.zero;
        private Vector3 m_angularAcceleration = Vector3.zero;
        [SerializeField] private float m_mass = 1f;
        [SerializeField] private bool m_useGravity = true;
        [SerializeField] private bool m_isKinematic;
        private bool m_sleeping;
        [SerializeField] private RigidbodyConstraints m_constraints = RigidbodyConstraints.None;

        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
        public float mass { get { return m_mass; } set { m_mass = value; } }
        public bool useGravity { get { return m_useGravity; } set { m_useGravity = value; } }
        public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }
        public RigidbodyConstraints constraints { get { return m_constraints; } set { m_constraints = value; } }

        public bool IsSleeping()
        {
            return m_sleeping;
        }

        public void WakeUp()
        {
            m_sleeping = false;
        }

        public void AddForce(Vector3 a_force)
        {
            AddForce(a_force, ForceMode.Force);
        }

        public void AddForce(Vector3 a_force, ForceMode a_mode)
        {
            m_sleeping = false;
            switch (a_mode)
            {
                case ForceMode.Force: m_acceleration += a_force / m_mass; break;
                case ForceMode.Acceleration: m_acceleration += a_force; break;
                case ForceMode.Impulse: m_velocity += a_force / m_mass; break;
                case ForceMode.VelocityChange: m_velocity += a_force; break;
            }
        }

        // Pushes away from a_position (moved down by a_upwardsModifier), weaker with distance, nothing beyond a_radius.
        public void AddExplosionForce(float a_force, Vector3 a_position, float a_radius, float a_upwardsModifier, ForceMode a_mode)
        {
            Vector3 _away = transform.position - (a_position - Vector3.up * a_upwardsModifier);
            float _distance = _away.magnitude;
            if (a_radius > 0f && _distance > a_radius)
            {
                return;
            }
            float _falloff = a_radius > 0f ? 1f - _distance / a_radius : 1f;
            AddForce(_away.normalized * a_force * _falloff, a_mode);
        }

        public void AddTorque(float a_x, float a_y, float a_z)
        {
            AddTorque(new Vector3(a_x, a_y, a_z), ForceMode.Force);
        }

        public void AddTorque(Vector3 a_torque, ForceMode a_mode)
        {
            m_sleeping = false;
            switch (a_mode)
            {
                // Torque in Force and Impulse modes is divided by mass here; Unity divides by the
                // body's inertia tensor instead, so a body's shape and size change the turn there
                // but not here.
                case ForceMode.Force: m_angularAcceleration += a_torque / m_mass; break;
                case ForceMode.Acceleration: m_angularAcceleration += a_torque; break;
                case ForceMode.Impulse: m_angularVelocity += a_torque / m_mass; break;
                case ForceMode.VelocityChange: m_angularVelocity += a_torque; break;
            }
        }

        private bool Frozen(RigidbodyConstraints a_flag)
        {
            return (m_constraints & a_flag) != 0;
        }

        // One fixed step: gravity and forces into velocity, velocity into position (stopping against solid
        // colliders when the body's own collider is solid), angular velocity into rotation.
        internal void Step(float a_dt)
        {
            Vector3 _acceleration = m_acceleration;
            Vector3 _angularAcceleration = m_angularAcceleration;
            m_acceleration = Vector3.zero;
            m_angularAcceleration = Vector3.zero;
            if (m_isKinematic)
            {
                return;
            }
            if (m_useGravity)
            {
                _acceleration += Physics.s_gravity;
            }
            // No linear or angular drag is applied, unlike Unity, which slows bodies by drag and
            // angularDrag on every step.
            m_velocity += _acceleration * a_dt;
            m_angularVelocity += _angularAcceleration * a_dt;
            m_angularVelocity = Vector3.ClampMagnitude(m_angularVelocity, MAX_ANGULAR_VELOCITY);
            RigidbodyConstraints[] _positionFlags = { RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ };
            RigidbodyConstraints[] _rotationFlags = { RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ };
            for (int _i = 0; _i < 3; _i++)
            {
                if (Frozen(_positionFlags[_i]))
                {
                    m_velocity[_i] = 0f;
                }
                if (Frozen(_rotationFlags[_i]))
                {
                    m_angularVelocity[_i] = 0f;
                }
            }
            Vector3 _motion = m_velocity * a_dt;
            Collider _collider = GetComponent<Collider>();
            bool _stopped = false;
            if (_collider != null && !_collider.isTrigger && _collider.IsLive())
            {
                List<Physics.SweepHit> _hits = new List<Physics.SweepHit>();
                _motion = Physics.Sweep(_collider, _motion, _hits);
                foreach (Physics.SweepHit _hit in _hits)
                {
                    m_velocity[_hit.m_axis] = 0f;
                    _stopped = true;
                }
            }
            transform.position += _motion;
            float _angle = m_angularVelocity.magnitude * a_dt * Mathf.Rad2Deg;
            if (_angle > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(_angle, m_angularVelocity) * transform.rotation;
            }
            // Sleep here needs a sweep that hit something on this step and both speeds near zero;
            // Unity instead lets a body sleep once its energy stays under sleepThreshold.
            m_sleeping = _stopped && m_velocity.sqrMagnitude < 1e-4f && m_angularVelocity.sqrMagnitude < 1e-4f;
        }
    }
}
