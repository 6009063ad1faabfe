// Stand-in of the Unity engine for this project: Time, advanced by PlayerLoop.RunFrame. Not the engine.
namespace UnityEngine
{
    /// <summary>Simulated clocks: realtimeSinceStartup is the unscaled frame time, not the wall clock.</summary>
    public static class Time
    {
        internal static double time_d, unscaled_d;
        internal static float delta, unscaled_delta;
        internal static int frame;

        public static float time { get { return (float)time_d; } }
        public static float deltaTime { get { return delta; } }
        public static float unscaledTime { get { return (float)unscaled_d; } }
        public static float unscaledDeltaTime { get { return unscaled_delta; } }
        public static float realtimeSinceStartup { get { return (float)unscaled_d; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return frame; } }

        internal static void Advance(float dt)
        {
            frame++;
            unscaled_delta = dt;
            delta = dt * timeScale;
            time_d += delta;
            unscaled_d += dt;
        }

        internal static void Reset()
        {
            time_d = unscaled_d = 0;
            delta = unscaled_delta = 0;
            frame = 0;
            timeScale = 1f;
        }
    }
}
