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

    // Stand-in only: what the host calls between frames to touch the screen, move the finger and lift it. A press or a
    // release counts as "down" or "up" during the next frame; the button stays held until released.
    public static class InputFeed
    {
        public static void Press(Vector2 screenPoint)
        {
            Move(screenPoint);
            Input.held = true;
            Input.downFrame = Time.frameCount + 1;
        }

        public static void Move(Vector2 screenPoint)
        {
            Input.position = new Vector3(screenPoint.x, screenPoint.y, 0f);
        }

        public static void Release()
        {
            Input.held = false;
            Input.upFrame = Time.frameCount + 1;
        }
    }
}
