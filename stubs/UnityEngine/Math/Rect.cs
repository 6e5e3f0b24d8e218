// Stand-in for Unity's Rect (not Unity's code): real math, only the members the game calls.
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        private float xMinValue;
        private float yMinValue;
        private float widthValue;
        private float heightValue;

        public Rect(float x, float y, float width, float height)
        {
            xMinValue = x;
            yMinValue = y;
            widthValue = width;
            heightValue = height;
        }

        public Rect(Rect source)
        {
            this = source;
        }

        public float width
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        public float height
        {
            get { return heightValue; }
            set { heightValue = value; }
        }

        public float xMax
        {
            get { return xMinValue + widthValue; }
        }

        public Vector2 min
        {
            get { return new Vector2(xMinValue, yMinValue); }
        }

        public Vector2 size
        {
            get { return new Vector2(widthValue, heightValue); }
        }

        public Vector2 center
        {
            get { return new Vector2(xMinValue + widthValue / 2f, yMinValue + heightValue / 2f); }
            set
            {
                xMinValue = value.x - widthValue / 2f;
                yMinValue = value.y - heightValue / 2f;
            }
        }

        /// <summary>
        /// Coordinates outside 0 to 1 give points outside the rect here, while Unity clamps them to
        /// the rect's edges. For example, x = 1.5 on a rect spanning 0 to 10 gives 15 here but 10
        /// in Unity.
        /// </summary>
        public static Vector2 NormalizedToPoint(Rect rectangle, Vector2 normalizedRectCoordinates)
        {
            return new Vector2(
                rectangle.xMinValue + rectangle.widthValue * normalizedRectCoordinates.x,
                rectangle.yMinValue + rectangle.heightValue * normalizedRectCoordinates.y);
        }

        public override bool Equals(object other)
        {
            return other is Rect o && xMinValue == o.xMinValue && yMinValue == o.yMinValue
                && widthValue == o.widthValue && heightValue == o.heightValue;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(xMinValue, yMinValue, widthValue, heightValue);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", xMinValue, yMinValue, widthValue, heightValue);
        }
    }
}
