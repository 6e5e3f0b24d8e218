// Stand-in for Unity's TextMesh (not Unity's code): keeps its text and character size; nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        string m_Text = string.Empty;
        float m_CharacterSize = 1f;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public float characterSize
        {
            get { return m_CharacterSize; }
            set { m_CharacterSize = value; }
        }
    }
}
