// Stand-in for UnityEngine's Physics (no physics engine): raycasts against the world boxes of active colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Collider m_Collider;

        public Vector3 point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        private static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
        // Layer pairs that don't collide (the project's collision matrix); cleared by the engine's reset.
        internal static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            float len = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (len < 1e-5f || maxDistance < 0f)
            {
                return false;
            }
            float dx = direction.x / len, dy = direction.y / len, dz = direction.z / len;
            bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in ActiveColliders())
            {
                if (c.isTrigger && !hitTriggers)
                {
                    continue;
                }
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float t;
                SphereCollider sphere = c as SphereCollider;
                bool hit = sphere != null
                    ? RaySphere(origin, dx, dy, dz, sphere.WorldCenter, sphere.WorldRadius, out t)
                    : RayBox(c, origin, dx, dy, dz, out t);
                if (hit && t <= best)
                {
                    found = true;
                    best = t;
                    hitInfo.m_Collider = c;
                    hitInfo.m_Point = new Vector3(origin.x + dx * t, origin.y + dy * t, origin.z + dz * t);
                }
            }
            return found;
        }

        /// <summary>Makes CharacterController.Move of either collider pass through the other (or stop doing so).</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null)
            {
                return;
            }
            long key = PairKey(collider1, collider2);
            if (ignore)
            {
                s_IgnoredPairs.Add(key);
            }
            else
            {
                s_IgnoredPairs.Remove(key);
            }
        }

        /// <summary>The other active solid colliders whose boxes a solid collider of the body's own overlaps.</summary>
        internal static List<Collider> SolidOverlaps(Collider[] own)
        {
            List<Collider> found = new List<Collider>();
            Collider[] all = null;
            foreach (Collider c in own)
            {
                if (c.isTrigger || !c.IsActive)
                {
                    continue;
                }
                Bounds b = c.bounds;
                all = all ?? Object.FindObjectsOfType<Collider>();
                foreach (Collider other in all)
                {
                    if (!other.isTrigger && other.IsActive && System.Array.IndexOf(own, other) < 0 && !IsIgnored(c, other) && b.Intersects(other.bounds))
                    {
                        found.Add(other);
                    }
                }
            }
            return found;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = System.Math.Min(layer1, layer2) * 32 + System.Math.Max(layer1, layer2);
            if (ignore)
            {
                s_IgnoredLayers.Add(key);
            }
            else
            {
                s_IgnoredLayers.Remove(key);
            }
        }

        internal static bool IsIgnored(Collider a, Collider b)
        {
            int layers = System.Math.Min(a.gameObject.layer, b.gameObject.layer) * 32 + System.Math.Max(a.gameObject.layer, b.gameObject.layer);
            return (s_IgnoredPairs.Count > 0 && s_IgnoredPairs.Contains(PairKey(a, b))) || s_IgnoredLayers.Contains(layers);
        }

        private static long PairKey(Collider a, Collider b)
        {
            long x = (uint)a.GetInstanceID(), y = (uint)b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        /// <summary>Colliders whose GameObject is active in the hierarchy and that are enabled.</summary>
        internal static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.IsActive)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        private static bool RayBox(Collider c, Vector3 o, float dx, float dy, float dz, out float t)
        {
            t = 0f;
            Vector3 min, max;
            c.GetWorldBox(out min, out max);
            float[] org = { o.x, o.y, o.z };
            float[] dir = { dx, dy, dz };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (org[i] < lo[i] || org[i] > hi[i])
                {
                    inside = false;
                }
            }
            if (inside)
            {
                // Like Unity, a ray does not hit a collider it starts inside.
                return false;
            }
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(dir[i]) < 1e-12f)
                {
                    if (org[i] < lo[i] || org[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - org[i]) / dir[i];
                float t2 = (hi[i] - org[i]) / dir[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                }
                if (t2 < tFar)
                {
                    tFar = t2;
                }
                if (tNear > tFar)
                {
                    return false;
                }
            }
            if (axis < 0 || tNear < 0f)
            {
                return false;
            }
            t = tNear;
            return true;
        }

        private static bool RaySphere(Vector3 o, float dx, float dy, float dz, Vector3 c, float r, out float t)
        {
            t = 0f;
            float lx = o.x - c.x, ly = o.y - c.y, lz = o.z - c.z;
            float cc = lx * lx + ly * ly + lz * lz - r * r;
            if (cc <= 0f || r <= 0f)
            {
                return false;
            }
            float b = lx * dx + ly * dy + lz * dz;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f)
            {
                return false;
            }
            t = -b - (float)System.Math.Sqrt(disc);
            return true;
        }
    }
}
