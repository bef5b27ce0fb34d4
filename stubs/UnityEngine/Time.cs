// Stand-in for UnityEngine.Time: the stand-in's own clock; every frame lasts 1/60 s (scaled by timeScale), advanced by Engine.
namespace UnityEngine
{
    public static class Time
    {
        internal const double FrameSeconds = 1.0 / 60.0;
        internal static double clock;
        static double realClock;
        static float frameDelta = (float)FrameSeconds;

        public static float deltaTime { get { return Engine.inFixedUpdate ? fixedDeltaTime : frameDelta; } }

        public static float unscaledDeltaTime { get; private set; } = (float)FrameSeconds;

        public static float time { get { return (float)clock; } }

        /// <summary>
        /// Advances a fixed 1/60 s per frame, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realClock; } }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            clock = realClock = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameDelta = (float)FrameSeconds;
            unscaledDeltaTime = (float)FrameSeconds;
        }

        internal static void Advance()
        {
            double scaled = FrameSeconds * timeScale;
            frameDelta = (float)scaled;
            unscaledDeltaTime = (float)FrameSeconds;
            clock += scaled;
            realClock += FrameSeconds;
            frameCount++;
        }
    }
}
