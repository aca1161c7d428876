// Stand-in for UnityEngine.Time: a fixed frame step (Engine.FrameStep) scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        static double time_;
        static float delta;
        static float scale = 1f;

        public static float deltaTime { get { return delta; } }
        public static float time { get { return (float)time_; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        internal static double timeExact { get { return time_; } }

        internal static void Advance()
        {
            frameCount++;
            delta = Engine.FrameStep * scale;
            time_ += delta;
        }
        internal static void ResetClock() { time_ = 0; delta = 0f; scale = 1f; frameCount = 0; }
    }
}
