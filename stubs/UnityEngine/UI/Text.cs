// Stand-in for Unity's UI Text (not Unity's code): keeps the string; nothing is drawn, its generator lays the characters out on one line.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return new TextGenerator(this); }
        }
    }
}
