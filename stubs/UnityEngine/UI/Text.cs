// Stand-in for Unity's UI Text (not Unity's code): keeps the string and font size; the text generator is laid out from them when asked for.
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        string m_Text = string.Empty;
        [SerializeField]
        int m_FontSize = 14;
        [NonSerialized]
        TextGenerator generator;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public TextGenerator cachedTextGenerator
        {
            get
            {
                if (generator == null)
                    generator = new TextGenerator();
                generator.Populate(m_Text, m_FontSize, rectTransform != null ? rectTransform.rect : new Rect());
                return generator;
            }
        }
    }
}
