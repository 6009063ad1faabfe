// Stand-in of the Unity engine for this project: Time, advanced by PlayerLoop.RunFrame. Not the engine.
namespace UnityEngine
{
    /// <summary>Simulated clock: the time of the frames run, not the wall clock.</summary>
    public static class Time
    {
        internal static double time_d;
        internal static float delta;
        internal static int frame;

        public static float time { get { return (float)time_d; } }
        public static float deltaTime { get { return delta; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return frame; } }

        internal static void Advance(float dt)
        {
            frame++;
            delta = dt * timeScale;
            time_d += delta;
        }

        internal static void Reset()
        {
            time_d = 0;
            delta = 0;
            frame = 0;
            timeScale = 1f;
        }
    }
}
