// Stand-in for UnityEngine.Time (Unity 4 API): every frame advances a fixed step (1/30 s) so runs repeat exactly; timeScale scales game time.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 30f;

        static float s_TimeScale = 1f;
        static double s_Time;
        static double s_RealTime;
        static float s_DeltaTime;
        static double s_FixedTime;
        static double s_FixedAccumulator;
        static float s_FixedDeltaTime = FrameStep;
        static int s_FrameCount;
        internal static bool s_InFixedStep;

        /// <summary>Game time of this frame (the fixed-step time inside FixedUpdate).</summary>
        public static float time { get { return s_InFixedStep ? (float)s_FixedTime : (float)s_Time; } }

        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

        public static float smoothDeltaTime { get { return s_DeltaTime; } }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>Unscaled time since start (advances with the frames, not with the wall clock).</summary>
        public static float realtimeSinceStartup { get { return (float)s_RealTime; } }

        public static int frameCount { get { return s_FrameCount; } }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_RealTime += FrameStep;
            s_DeltaTime = FrameStep * s_TimeScale;
            s_Time += s_DeltaTime;
            s_FixedAccumulator += s_DeltaTime;
        }

        /// <summary>True (and the fixed clock advanced) while a fixed step is due this frame.</summary>
        internal static bool TakeFixedStep()
        {
            if (s_FixedAccumulator + 1e-6 < s_FixedDeltaTime) return false;
            s_FixedAccumulator -= s_FixedDeltaTime;
            s_FixedTime += s_FixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            s_Time = 0;
            s_RealTime = 0;
            s_DeltaTime = 0f;
            s_FixedTime = 0;
            s_FixedAccumulator = 0;
            s_FixedDeltaTime = FrameStep;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
