// Stand-in for Unity's Input (not Unity's code): a single pointer, mouse button 0, driven by the host through InputFeed.
namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 position;
        internal static bool held;
        internal static int downFrame = -1;
        internal static int upFrame = -1;

        public static Vector3 mousePosition
        {
            get { return position; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && downFrame == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && upFrame == Time.frameCount;
        }
    }

    // Stand-in only: what the host calls between frames to press, release or forget the pointer. A press or release counts as
    // "down" or "up" during the next frame; the button stays held until released.
    public static class InputFeed
    {
        public static void Press(Vector2 screenPoint)
        {
            Input.position = new Vector3(screenPoint.x, screenPoint.y, 0f);
            Input.held = true;
            Input.downFrame = Time.frameCount + 1;
        }

        public static void Release()
        {
            Input.held = false;
            Input.upFrame = Time.frameCount + 1;
        }

        public static void Clear()
        {
            Input.position = Vector3.zero;
            Input.held = false;
            Input.downFrame = -1;
            Input.upFrame = -1;
        }
    }
}
