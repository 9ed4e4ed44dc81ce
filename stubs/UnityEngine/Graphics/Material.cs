// Stand-in for UnityEngine's Material and Shader (nothing is drawn): properties are kept by name so scripts read back what they set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        static readonly List<string> s_names = new List<string>();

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
                id = s_names.Count;
                s_names.Add(name);
                s_ids[name] = id;
            }
            return id;
        }

        internal static string IDToName(int id)
        {
            return id >= 0 && id < s_names.Count ? s_names[id] : "";
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        HashSet<string> m_keywords = new HashSet<string>();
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
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_keywords = new HashSet<string>(source.m_keywords);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public string[] shaderKeywords
        {
            get { return new List<string>(m_keywords).ToArray(); }
            set { m_keywords = new HashSet<string>(value ?? new string[0]); }
        }

        public void SetColor(string name, Color value)
        {
            m_colors[name] = value;
        }

        public void SetColor(int nameID, Color value)
        {
            SetColor(Shader.IDToName(nameID), value);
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

        public Color GetColor(int nameID)
        {
            return GetColor(Shader.IDToName(nameID));
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public void SetFloat(int nameID, float value)
        {
            SetFloat(Shader.IDToName(nameID), value);
        }

        public float GetFloat(string name)
        {
            return m_floats.TryGetValue(name, out float v) ? v : 0f;
        }

        public float GetFloat(int nameID)
        {
            return GetFloat(Shader.IDToName(nameID));
        }

        public void SetInt(string name, int value)
        {
            SetFloat(name, value);
        }

        public int GetInt(string name)
        {
            return (int)GetFloat(name);
        }

        public void SetTexture(string name, Texture value)
        {
            m_textures[name] = value;
        }

        public void SetTexture(int nameID, Texture value)
        {
            SetTexture(Shader.IDToName(nameID), value);
        }

        public Texture GetTexture(string name)
        {
            return m_textures.TryGetValue(name, out Texture t) ? t : null;
        }

        public Texture GetTexture(int nameID)
        {
            return GetTexture(Shader.IDToName(nameID));
        }

        public bool HasProperty(string name)
        {
            return m_colors.ContainsKey(name) || m_floats.ContainsKey(name) || m_textures.ContainsKey(name);
        }

        public void EnableKeyword(string keyword)
        {
            m_keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            m_keywords.Remove(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return m_keywords.Contains(keyword);
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    // A public constructor lets the host make sprites for the scenes it builds.
    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public int vertexCount
        {
            get { return vertices.Length; }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
