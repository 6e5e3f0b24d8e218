// Stand-in for Unity's Material and Shader (not Unity's code): a material keeps its shader, main texture and its offset and scale; nothing is drawn.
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
            if (!found.TryGetValue(name, out s))
                found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Shader m_Shader;

        Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = string.Empty;
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }
}
