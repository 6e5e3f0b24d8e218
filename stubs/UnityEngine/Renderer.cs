// Stand-in for Unity's Renderer and SpriteRenderer (not Unity's code): keep enabled, sorting order, material, sprite, color and flip; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        int m_SortingOrder;
        Material m_Material;
        [NonSerialized] bool ownsMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                ownsMaterial = false;
            }
        }

        // The first read gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    var source = m_Material;
                    m_Material = source != null ? new Material(source) : new Material(Shader.Find("Standard"));
                    m_Material.name = (source != null ? source.name : "Default-Material") + " (Instance)";
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                ownsMaterial = value != null;
            }
        }

        // Without cameras that draw, a renderer counts as seen while it is enabled on an active object.
        public bool isVisible
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Color m_Color = Color.white;
        bool m_FlipX;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool flipX
        {
            get { return m_FlipX; }
            set { m_FlipX = value; }
        }
    }
}
