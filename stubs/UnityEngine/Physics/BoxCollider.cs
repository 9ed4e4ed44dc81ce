// Stand-in for UnityEngine's BoxCollider (no physics engine): center and size in local space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBoxToWorld(m_Center, m_Size, out min, out max);
        }
    }
}
