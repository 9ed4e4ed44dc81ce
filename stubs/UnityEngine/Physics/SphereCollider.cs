// Stand-in for UnityEngine's SphereCollider (no physics engine): center and radius in local space.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(m_Center); }
        }

        /// <summary>Radius scaled by the largest axis of the lossy scale, as Unity does.</summary>
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            min = new Vector3(c.x - r, c.y - r, c.z - r);
            max = new Vector3(c.x + r, c.y + r, c.z + r);
        }
    }
}
