using game;
using UnityEngine;
using UnityEngine.UI;
using static example.Make;

namespace example
{
    /// <summary>
    /// The scenes of the example and what every scene holds.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The build flags of the game (the example's setting): cheats and the collection on.
        /// </summary>
        public static BUILDS_TYPE build_type = BUILDS_TYPE.CHEATS | BUILDS_TYPE.COLLECTION;

        public static void Register()
        {
            PlayerLoop.RegisterScene("Level_1", Level1.Build);
            PlayerLoop.RegisterScene("MapScene", MapScene.Build);
        }

        /// <summary>
        /// The camera and the game's controller, kept across loads (a later copy goes away), with
        /// the levels' gold times and the strings.
        /// </summary>
        public static void Common()
        {
            Obj("Main Camera").Add<Camera>();
            GameObject game = Obj("GameController");
            GameController controller = game.Add<GameController>();
            Set(controller, "build_type", build_type);
            foreach (string cursor in new[] { "game_cursor", "hit_cursor", "finger_cursor", "build_cursor", "attack_cursor", "heal_cursor" })
                Set(controller, cursor, new Texture2D(32, 32) { name = cursor });
            game.Add<CLevelsConfig>(c => c.LevelsGoldTime.AddRange(new float[] { 0, 120, 120, 120 }));
            game.Add<TextReplaceController>();
            CSoundManager.button_click = new AudioClip { name = "button_click" };
        }

        /// <summary>
        /// An options button that switches the custom cursors on and off.
        /// </summary>
        public static void CursorButton(GameObject parent)
        {
            bool custom = false;
            Button(parent, "cursor_button", () =>
            {
                custom = !custom;
                GameController.setSystemCursor(!custom);
            });
        }

        /// <summary>
        /// Hovering the object shows the cursor of that type.
        /// </summary>
        public static void CursorOn(GameObject go, CURSOR_TYPE type)
        {
            Hover(go, () => GameController.setCursor(type), () => GameController.setCursor(CURSOR_TYPE.GAME_CURSOR));
        }
    }
}
