// Stand-in for Unity's TextAsset (not Unity's code): the text of a data file that Resources.Load read.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
