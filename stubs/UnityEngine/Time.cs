// Stand-in for Unity's Time (not Unity's code): advanced only by EngineLoop.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static float unscaled;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is simply time here, while Unity restarts timeSinceLevelLoad at each scene load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static float realtimeSinceStartup { get { return unscaled; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaled += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            timeScale = 1f;
        }
    }
}
