// Stand-in for UnityEngine.Time (Unity engine, not rebuilt): follows the engine's fixed-step frames,
// not the clock, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
            realtimeSinceStartup = 0f;
        }

        internal static void Advance()
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 45;
            deltaTime = 1f / rate;
            time += deltaTime;
            realtimeSinceStartup += deltaTime;
            frameCount++;
        }
    }
}
