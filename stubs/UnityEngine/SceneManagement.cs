// Stand-in of the Unity engine for this project: SceneManager and Scene, through PlayerLoop. Not the engine.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the current (or next) frame, with the builder registered by that name.</summary>
        public static void LoadScene(string sceneName) { PlayerLoop.pending_scene = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = PlayerLoop.active_scene }; }
    }
}
