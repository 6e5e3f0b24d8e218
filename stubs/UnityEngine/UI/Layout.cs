// Stand-in for Unity's layout components (not Unity's code): LayoutElement and GridLayoutGroup keep their values; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Both components only store their settings; no layout is computed.
    /// </summary>
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        float m_FlexibleWidth = -1f;

        public virtual float flexibleWidth
        {
            get { return m_FlexibleWidth; }
            set { m_FlexibleWidth = value; }
        }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        [SerializeField]
        Vector2 m_CellSize = new Vector2(100f, 100f);

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [SerializeField]
        Axis m_StartAxis;

        public Axis startAxis
        {
            get { return m_StartAxis; }
            set { m_StartAxis = value; }
        }
    }
}
