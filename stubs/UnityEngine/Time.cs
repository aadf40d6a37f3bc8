// Stand-in for the Unity engine's time: frames are simulated with a fixed step that the host
// advances, never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledTime;
        internal static double unscaledTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTime += step;
            scaledTime += deltaTime;
        }

        internal static void Reset()
        {
            scaledTime = unscaledTime = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0;
        }
    }
}
