// Stand-in for Unity's Image and RawImage (not Unity's code): keep the sprite or texture and the fill; SetNativeSize takes the sprite's size.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        bool m_PreserveAspect;
        [SerializeField]
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>The rect takes the sprite's size</summary>
        public void SetNativeSize()
        {
            // Unity divides the sprite's pixel size by its pixels per unit; this stub takes the
            // pixel size as it is.
            if (m_Sprite != null)
                ((RectTransform)transform).sizeDelta = m_Sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }
}
