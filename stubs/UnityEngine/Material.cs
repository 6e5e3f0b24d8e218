// Stand-in for Unity's Material and Shader (not Unity's code): keep the shader, main texture and its offset and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader s;
            if (!found.TryGetValue(name, out s) || !s)
                found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Shader m_Shader;
        Texture m_MainTexture;
        Vector2 m_MainTextureOffset;
        Vector2 m_MainTextureScale = new Vector2(1f, 1f);

        Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = string.Empty;
        }

        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_MainTexture = source.m_MainTexture;
            m_MainTextureOffset = source.m_MainTextureOffset;
            m_MainTextureScale = source.m_MainTextureScale;
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return m_MainTextureOffset; }
            set { m_MainTextureOffset = value; }
        }

        public Vector2 mainTextureScale
        {
            get { return m_MainTextureScale; }
            set { m_MainTextureScale = value; }
        }
    }
}
