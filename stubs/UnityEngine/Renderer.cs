// Stand-in for Unity's Renderer and SpriteRenderer (not Unity's code): keep enabled, sorting order, material, sprite, color and
// flip; nothing is drawn. A renderer is visible while it is enabled, active and its position is in a camera's view.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        int m_SortingOrder;
        Material m_Material;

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

        // The renderer's own material, made on first use.
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material((Shader)null)); }
            set { m_Material = value; }
        }

        public bool isVisible
        {
            get
            {
                if (!m_Enabled || !gameObject.activeInHierarchy)
                    return false;
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                {
                    // Only the position is tested, with depth ignored, where Unity tests the
                    // bounds against each camera's view.
                    var p = c.WorldToScreenPoint(transform.position);
                    if (p.x >= 0f && p.y >= 0f && p.x <= Screen.width && p.y <= Screen.height)
                        return true;
                }
                return false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Color m_Color = Color.white;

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

        public bool flipX { get; set; }
    }
}
