// Stand-in for UnityEngine's renderers (nothing is drawn): materials, with Unity's per-renderer copy on .material, and an enabled flag.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;
        Material[] m_sharedMaterials = new Material[0];

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        // Nothing culls here: an enabled renderer on an active object counts as seen by a camera.
        public bool isVisible
        {
            get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
            set
            {
                if (m_sharedMaterials.Length == 0)
                {
                    m_sharedMaterials = new Material[1];
                }
                m_sharedMaterials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_sharedMaterials.Clone(); }
            set { m_sharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // The first read gives this renderer its own copy of the shared material; later reads return that copy.
        public Material material
        {
            get { return Instanced(0); }
            set { sharedMaterial = value; }
        }

        Material Instanced(int index)
        {
            if (index >= m_sharedMaterials.Length || m_sharedMaterials[index] == null)
            {
                return null;
            }
            Material m = m_sharedMaterials[index];
            if (!ReferenceEquals(m.m_owner, this))
            {
                string baseName = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)";
                m = new Material(m);
                m.name = baseName;
                m.m_owner = this;
                m_sharedMaterials[index] = m;
            }
            return m;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
