// Stand-in for UnityEngine's CharacterController (no physics engine): an upright box that Move stops against other colliders' boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
        CollidedSides = 1,
        CollidedAbove = 2,
        CollidedBelow = 4
    }

    public class CharacterController : Collider
    {
        private const float ContactOffset = 0.001f;
        private const float Overlap = 1e-4f;

        [SerializeField] private float m_Height = 2f;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_StepOffset = 0.3f;
        private CollisionFlags m_Flags;

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        /// <summary>True when the last Move was blocked going down (it stood on something).</summary>
        public bool isGrounded
        {
            get { return (m_Flags & CollisionFlags.Below) != 0; }
        }

        /// <summary>
        /// Moves the transform by motion, stopping against the boxes of other active, enabled, non-trigger
        /// colliders (not its own object or children, nor pairs given to Physics.IgnoreCollision). Like
        /// Unity's controller, a move with a sideways part is lifted by stepOffset first and lowered back
        /// after, so it climbs low steps and reports the ground it walks on.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // An inactive controller returns None silently here; Unity also logs an error that
            // Move was called on an inactive controller.
            if (!IsActive)
            {
                return CollisionFlags.None;
            }
            List<float[]> boxes = Obstacles();
            float[] self = SelfBox();
            float[] start = (float[])self.Clone();
            CollisionFlags flags = CollisionFlags.None;
            bool blocked;
            bool sideways = motion.x != 0f || motion.z != 0f;
            float lift = sideways && motion.y <= 0f ? System.Math.Max(m_StepOffset, 0f) : 0f;

            float up = System.Math.Max(motion.y, 0f) + lift;
            if (up > 0f)
            {
                float moved = Sweep(self, boxes, 1, up, out blocked);
                if (blocked && motion.y > 0f)
                {
                    flags |= CollisionFlags.Above;
                }
                lift = System.Math.Max(0f, moved - System.Math.Max(motion.y, 0f));
            }
            if (motion.x != 0f)
            {
                Sweep(self, boxes, 0, motion.x, out blocked);
                if (blocked)
                {
                    flags |= CollisionFlags.Sides;
                }
            }
            if (motion.z != 0f)
            {
                Sweep(self, boxes, 2, motion.z, out blocked);
                if (blocked)
                {
                    flags |= CollisionFlags.Sides;
                }
            }
            float down = System.Math.Max(-motion.y, 0f) + lift;
            if (down > 0f)
            {
                Sweep(self, boxes, 1, -down, out blocked);
                if (blocked)
                {
                    flags |= CollisionFlags.Below;
                }
            }
            transform.position = transform.position + new Vector3(self[0] - start[0], self[1] - start[1], self[2] - start[2]);
            m_Flags = flags;
            return flags;
        }

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            float[] b = SelfBox();
            min = new Vector3(b[0], b[1], b[2]);
            max = new Vector3(b[3], b[4], b[5]);
        }

        /// <summary>World box {minX, minY, minZ, maxX, maxY, maxZ} of the upright capsule.</summary>
        private float[] SelfBox()
        {
            // A box, not a capsule: its corners catch on edges that Unity's rounded capsule would
            // slide past or ride over.
            Vector3 c = transform.TransformPoint(m_Center);
            Vector3 s = transform.lossyScale;
            float r = m_Radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.z));
            float h = System.Math.Max(m_Height * System.Math.Abs(s.y) * 0.5f, r);
            return new float[] { c.x - r, c.y - h, c.z - r, c.x + r, c.y + h, c.z + r };
        }

        private List<float[]> Obstacles()
        {
            List<float[]> boxes = new List<float[]>();
            foreach (Collider c in Physics.ActiveColliders())
            {
                if (c.isTrigger || c == this || IsOwnHierarchy(c.transform) || Physics.IsIgnored(this, c))
                {
                    continue;
                }
                Vector3 min, max;
                c.GetWorldBox(out min, out max);
                boxes.Add(new float[] { min.x, min.y, min.z, max.x, max.y, max.z });
            }
            return boxes;
        }

        private bool IsOwnHierarchy(Transform t)
        {
            Transform mine = transform;
            for (Transform p = t; p != null; p = p.parent)
            {
                if (p == mine)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Moves box b along axis by delta as far as the boxes ahead allow; returns the distance moved.</summary>
        private static float Sweep(float[] b, List<float[]> boxes, int axis, float delta, out bool blocked)
        {
            blocked = false;
            float dist = System.Math.Abs(delta);
            float allowed = dist;
            int a1 = (axis + 1) % 3, a2 = (axis + 2) % 3;
            foreach (float[] o in boxes)
            {
                if (b[a1] >= o[a1 + 3] - Overlap || b[a1 + 3] <= o[a1] + Overlap || b[a2] >= o[a2 + 3] - Overlap || b[a2 + 3] <= o[a2] + Overlap)
                {
                    continue;
                }
                float gap;
                if (delta > 0f)
                {
                    if (o[axis] < b[axis + 3] - Overlap)
                    {
                        continue;
                    }
                    gap = o[axis] - b[axis + 3];
                }
                else
                {
                    if (o[axis + 3] > b[axis] + Overlap)
                    {
                        continue;
                    }
                    gap = b[axis] - o[axis + 3];
                }
                if (gap <= dist + ContactOffset)
                {
                    blocked = true;
                    allowed = System.Math.Min(allowed, System.Math.Max(gap, 0f));
                }
            }
            float step = delta > 0f ? allowed : -allowed;
            b[axis] += step;
            b[axis + 3] += step;
            return allowed;
        }
    }
}
