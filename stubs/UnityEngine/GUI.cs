// Stand-in for Unity's immediate-mode GUI (not Unity's code): only the changed flag that inspector code sets.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool changed { get; set; }
    }
}
