// Stand-in for the Unity engine: Time (advanced only by EngineLoop.RunFrame).
namespace UnityEngine
{
    public static class Time
    {
        static double _time, _unscaledTime;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        /// Sums are kept in double so repeated frames of 0.05 s land on exact times.
        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            _unscaledTime += seconds;
            unscaledTime = realtimeSinceStartup = (float)_unscaledTime;
            deltaTime = seconds * timeScale;
            _time += (double)seconds * timeScale;
            time = (float)_time;
        }

        /// Whether scaled time has reached t (a small tolerance absorbs float rounding of summed frames).
        internal static bool Reached(float t) { return time >= t - 0.0001f; }

        internal static void Reset()
        {
            _time = _unscaledTime = 0d;
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
