// Stand-in for Unity's Input (not Unity's code): a single pointer, driven by the host through InputFeed.
namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 position;

        public static Vector3 mousePosition
        {
            get { return position; }
        }
    }

    // Stand-in only: what the host calls between frames to touch the screen at a point.
    public static class InputFeed
    {
        public static void Press(Vector2 screenPoint)
        {
            Input.position = new Vector3(screenPoint.x, screenPoint.y, 0f);
        }
    }
}
