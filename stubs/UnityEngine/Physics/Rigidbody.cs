// Stand-in for UnityEngine's Rigidbody (no physics engine): it keeps its state; when the host simulates physics, a
// non-kinematic body moves by its velocity and gravity and stops against the boxes of solid colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    [System.Flags]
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

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private float m_MaxAngularVelocity = 7f;
        private bool m_Sleeping;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_UseGravity = true;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; m_Sleeping = false; }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = ClampAngular(value); m_Sleeping = false; }
        }

        public float maxAngularVelocity
        {
            get { return m_MaxAngularVelocity; }
            set { m_MaxAngularVelocity = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        /// <summary>Adds a torque given in local space to angularVelocity right away (one fixed step's worth for Force/Acceleration).</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            Vector3 t = transform.TransformDirection(torque);
            float k = (mode == ForceMode.Force || mode == ForceMode.Acceleration) ? Time.fixedDeltaTime : 1f;
            if ((mode == ForceMode.Force || mode == ForceMode.Impulse) && m_Mass > 0f)
            {
                k /= m_Mass;
            }
            Vector3 w = m_AngularVelocity + t * k;
            RigidbodyConstraints c = m_Constraints;
            w = new Vector3((c & RigidbodyConstraints.FreezeRotationX) != 0 ? m_AngularVelocity.x : w.x,
                (c & RigidbodyConstraints.FreezeRotationY) != 0 ? m_AngularVelocity.y : w.y,
                (c & RigidbodyConstraints.FreezeRotationZ) != 0 ? m_AngularVelocity.z : w.z);
            m_AngularVelocity = ClampAngular(w);
            m_Sleeping = false;
        }

        /// <summary>One fixed step: gravity, then the move axis by axis; an axis that would enter a solid collider it was not
        /// already in is undone and its speed zeroed.</summary>
        internal void Step(float dt)
        {
            if (m_IsKinematic || m_Sleeping)
            {
                return;
            }
            if (m_UseGravity)
            {
                m_Velocity += Physics.gravity * dt;
            }
            RigidbodyConstraints frozen = m_Constraints;
            Vector3 v = new Vector3((frozen & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : m_Velocity.x,
                (frozen & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : m_Velocity.y,
                (frozen & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : m_Velocity.z);
            Collider[] own = GetComponentsInChildren<Collider>();
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 move = Vector3.zero;
                move[axis] = v[axis] * dt;
                if (move[axis] == 0f)
                {
                    continue;
                }
                List<Collider> before = Physics.SolidOverlaps(own);
                transform.position += move;
                if (Physics.SolidOverlaps(own).Exists(c => !before.Contains(c)))
                {
                    transform.position -= move;
                    m_Velocity[axis] = 0f;
                }
            }
        }

        /// <summary>Puts the body to sleep: it stops moving until something sets its velocity again.</summary>
        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = Vector3.zero;
            m_AngularVelocity = Vector3.zero;
        }

        private Vector3 ClampAngular(Vector3 w)
        {
            float len = (float)System.Math.Sqrt(w.x * w.x + w.y * w.y + w.z * w.z);
            if (len > m_MaxAngularVelocity && len > 0f)
            {
                return w * (m_MaxAngularVelocity / len);
            }
            return w;
        }
    }
}
