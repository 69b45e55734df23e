// Stand-in for UnityEngine's Time: the game clock, advanced one frame at a time by EngineHost.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static float msTimeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// Advances by the frame time passed to Advance, not by the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Equal to time here, while Unity steps it by fixedDeltaTime.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return msTimeScale; }
            set { msTimeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            msTimeScale = 1f;
            deltaTime = unscaledDeltaTime = smoothDeltaTime = 0f;
            time = unscaledTime = timeSinceLevelLoad = realtimeSinceStartup = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // Not capped by maximumDeltaTime, unlike Unity.
            deltaTime = dt * msTimeScale;
            smoothDeltaTime = frameCount == 0 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }
    }
}
