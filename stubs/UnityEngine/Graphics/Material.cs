// Stand-in for UnityEngine's Material and Shader (nothing is drawn): colours and textures are kept by name so scripts read back what they set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (!s_shaders.TryGetValue(name, out Shader shader))
            {
                shader = new Shader();
                shader.name = name;
                s_shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            name = name ?? "";
            if (!s_ids.TryGetValue(name, out int id))
            {
                id = s_ids.Count;
                s_ids[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        internal Renderer m_owner;

        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            m_colors[name] = value;
        }

        // An unset "_Color" reads white, the usual shader default; other unset colours read clear.
        public Color GetColor(string name)
        {
            if (m_colors.TryGetValue(name, out Color c))
            {
                return c;
            }
            return name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
        }

        // Nothing reads float properties back, so they are not kept.
        public void SetFloat(string name, float value)
        {
        }

        public void SetFloat(int nameID, float value)
        {
        }

        public void SetTexture(string name, Texture value)
        {
            m_textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return m_textures.TryGetValue(name, out Texture t) ? t : null;
        }

        // Nothing reads keywords back, so they are not kept.
        public void EnableKeyword(string keyword)
        {
        }

        public void DisableKeyword(string keyword)
        {
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    // A public constructor lets the host make sprites for the scenes it builds.
    public class Sprite : Object
    {
    }
}
