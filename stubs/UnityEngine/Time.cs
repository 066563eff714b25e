// Stand-in for Unity's UnityEngine.Time (engine not available here): clock values advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static float delta_time;
        static bool in_fixed;

        public static float time { get; private set; }
        public static float deltaTime => in_fixed ? fixedDeltaTime : delta_time;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float smoothDeltaTime { get; private set; }

        internal static void BeginFrame(float dt)
        {
            unscaledDeltaTime = dt;
            delta_time = dt * timeScale;
            time += delta_time;
            unscaledTime += dt;
            // Advances only by each frame's dt; Unity reads the real clock, also within a frame.
            realtimeSinceStartup += dt;
            timeSinceLevelLoad += delta_time;
            smoothDeltaTime = frameCount == 0 ? delta_time : smoothDeltaTime + (delta_time - smoothDeltaTime) * 0.2f;
            frameCount++;
        }

        internal static void BeginFixed()
        {
            in_fixed = true;
            fixedTime += fixedDeltaTime;
        }

        internal static void EndFixed() => in_fixed = false;

        internal static void LevelLoaded() => timeSinceLevelLoad = 0f;

        internal static void Reset()
        {
            delta_time = 0f;
            in_fixed = false;
            time = 0f;
            fixedDeltaTime = 0.02f;
            fixedTime = 0f;
            timeScale = 1f;
            unscaledDeltaTime = 0f;
            // unscaledTime and realtimeSinceStartup run on for the whole process, as the game's static
            // timers made from them (they are not reset with the engine) expect.
            frameCount = 0;
            timeSinceLevelLoad = 0f;
            smoothDeltaTime = 0f;
        }
    }
}
