using UnityEngine;
using UnityEngine.SceneManagement;

namespace game
{
    /// <summary>
    /// Moves the game from scene to scene.
    /// </summary>
    public class CSceneManager
    {
        public static CSceneManager Instance { get; } = new CSceneManager();

        const string LEVEL_PREFIX = "Level_";

        /// <summary>
        /// Loads the scene with normal time again (the in-game menu stops it). A "Level_&lt;n&gt;"
        /// scene makes n the current level number; save_profile saves the profile first.
        /// </summary>
        public void moveToScene(string scene_name, bool save_profile)
        {
            if (save_profile)
                CProfileManager.saveProfile();
            int level;
            if (scene_name.StartsWith(LEVEL_PREFIX) && int.TryParse(scene_name.Substring(LEVEL_PREFIX.Length), out level))
                GameController.Current_level_number = level;
            Time.timeScale = 1;
            SceneManager.LoadScene(scene_name);
        }
    }
}
