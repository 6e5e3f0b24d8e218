// Stand-in for Unity's TextGenerator and UICharInfo (not Unity's code): nothing is drawn; the characters of a Text stand on
// one line from the left edge of its rect, each the same width.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public class TextGenerator
    {
        const float CharWidth = 10f;
        readonly Text text;

        public TextGenerator(Text text)
        {
            this.text = text;
        }

        public Rect rectExtents
        {
            get { return text.rectTransform.rect; }
        }

        public IList<UICharInfo> characters
        {
            get
            {
                var list = new List<UICharInfo>();
                for (int i = 0; i < text.text.Length; i++)
                    list.Add(new UICharInfo { cursorPos = new Vector2(rectExtents.min.x + i * CharWidth, 0f), charWidth = CharWidth });
                return list;
            }
        }
    }
}
