// Stand-in for Unity's GUIContent (not Unity's code): keeps its text.
namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent()
        {
            text = string.Empty;
        }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }
}
