// Stand-in for Unity's Screen (not Unity's code): a fixed 1280x720 screen in pixels.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }
}
