// Stand-in of the Unity engine for this project: Debug, writing through PlayerLoop.Log. Not the engine.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { PlayerLoop.Log(message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { PlayerLoop.Log("Warning: " + message); }
    }
}
