/*
 * Checks the end-of-level dialog: which line and which portrait sprite each speaker shows, and
 * what happens when the sprite list is cut short.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class DialogRulesTests
    {
        static Text Label(string path)
        {
            return Play.Get<Text>("canvas/" + path);
        }

        [Fact]
        public void EndDialogGoesOnWithTheNextSpeakers()
        {
            Play.Level();
            // KeypadEnter ends the level. After 3.5 seconds the first end line is up with the
            // raven on the left, one click gives the hero's line on the right, and a last click
            // leads to the results panel.
            Play.Do("key KeypadEnter", "wait 3.5");
            Assert.Equal(TextReplaceController.getTextByKey("Level_1_end_1"), Label("dialog_panel/bubble_left/text_left").text);
            Assert.Equal("d_raven", Play.Get<Image>("canvas/dialog_panel/pers_left").sprite.name);
            Play.Do("click dialog_panel");
            Assert.Equal(TextReplaceController.getTextByKey("Level_1_end_2"), Label("dialog_panel/bubble_right/text_right").text);
            Assert.Equal("d_hero", Play.Get<Image>("canvas/dialog_panel/pers_right").sprite.name);
            Play.Do("click dialog_panel", "wait 1.5");
            Assert.True(PlayerLoop.Find("canvas/level_result_panel").activeSelf);
        }

        [Fact]
        public void EndDialogLineWithNoSpeakerLeftKeepsTheLastOne()
        {
            Play.Level();
            CDialog dialog = Play.Get<CDialog>("canvas");
            // Keeping only the first four sprites leaves the second end line without its own
            // portrait, so the right side must keep d_raven.
            dialog.persSprites = dialog.persSprites[..4];
            Play.Do("key KeypadEnter", "wait 3.5", "click dialog_panel");
            Assert.Equal(TextReplaceController.getTextByKey("Level_1_end_2"), Label("dialog_panel/bubble_right/text_right").text);
            Assert.Equal("d_raven", Play.Get<Image>("canvas/dialog_panel/pers_right").sprite.name);
        }
    }
}
