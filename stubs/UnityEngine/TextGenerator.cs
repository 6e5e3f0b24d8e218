// Stand-in for Unity's TextGenerator (not Unity's code): a monospaced layout (each character half the font size wide) that the stand-in's Text fills through Populate.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public sealed class TextGenerator
    {
        readonly List<UICharInfo> chars = new List<UICharInfo>();

        public IList<UICharInfo> characters
        {
            get { return chars; }
        }

        public Rect rectExtents { get; private set; }

        // Lines start at the left edge of the extents, from the top down; a line break also gets a (zero-width) entry.
        internal void Populate(string text, float fontSize, Rect extents)
        {
            chars.Clear();
            rectExtents = extents;
            float width = fontSize * 0.5f;
            float x = extents.min.x, y = extents.min.y + extents.height;
            foreach (char c in text ?? string.Empty)
            {
                bool newline = c == '\n';
                chars.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = newline ? 0f : width });
                if (newline)
                {
                    x = extents.min.x;
                    y -= fontSize;
                }
                else
                {
                    x += width;
                }
            }
        }
    }
}
