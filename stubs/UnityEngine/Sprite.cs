// Stand-in for Unity's Sprite (not Unity's code): keeps rect, pivot, pixels per unit and packing; mesh data is a quad from the rect unless given.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Defaults to a 100-pixel square rect, a centered pivot and 100 pixels per unit, with a
    /// one-quad mesh.
    /// </summary>
    public enum SpritePackingMode
    {
        Tight,
        Rectangle
    }

    public sealed class Sprite : Object
    {
        Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        Vector2 m_Pivot = new Vector2(50f, 50f);
        float m_PixelsPerUnit = 100f;
        Texture2D m_Texture;
        bool m_Packed;
        SpritePackingMode m_PackingMode = SpritePackingMode.Rectangle;
        Vector2[] m_Vertices;
        Vector2[] m_UV;
        ushort[] m_Triangles;

        Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        public float pixelsPerUnit
        {
            get { return m_PixelsPerUnit; }
        }

        /// <summary>
        /// Unity gives the texture the sprite was made from; here a texture with no pixels, sized
        /// to the rect's right and top edges, is made on first read.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                    m_Texture = new Texture2D((int)m_Rect.xMax, (int)(m_Rect.min.y + m_Rect.height)) { name = name };
                return m_Texture;
            }
        }

        public bool packed
        {
            get { return m_Packed; }
        }

        public SpritePackingMode packingMode
        {
            get { return m_PackingMode; }
        }

        public Vector2[] vertices
        {
            get
            {
                if (m_Vertices != null)
                    return (Vector2[])m_Vertices.Clone();
                float x0 = -m_Pivot.x / m_PixelsPerUnit, y0 = -m_Pivot.y / m_PixelsPerUnit;
                float x1 = x0 + m_Rect.width / m_PixelsPerUnit, y1 = y0 + m_Rect.height / m_PixelsPerUnit;
                return new[] { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x0, y1), new Vector2(x1, y1) };
            }
        }

        public Vector2[] uv
        {
            get
            {
                if (m_UV != null)
                    return (Vector2[])m_UV.Clone();
                var t = texture;
                float w = Math.Max(t.width, 1), h = Math.Max(t.height, 1);
                float u0 = m_Rect.min.x / w, v0 = m_Rect.min.y / h, u1 = m_Rect.xMax / w, v1 = (m_Rect.min.y + m_Rect.height) / h;
                return new[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u0, v1), new Vector2(u1, v1) };
            }
        }

        public ushort[] triangles
        {
            get { return m_Triangles != null ? (ushort[])m_Triangles.Clone() : new ushort[] { 0, 2, 1, 2, 3, 1 }; }
        }
    }
}
