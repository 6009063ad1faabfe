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
        public void StartDialogPagesALongLineThenEndsAndRunsItsEvents()
        {
            Play.Start("Level_1");
            Text left = Label("dialog_panel/bubble_left/text_left"), right = Label("dialog_panel/bubble_right/text_right");
            string line = TextReplaceController.getTextByKey("Level_1_start_2");
            Assert.Equal(TextReplaceController.getTextByKey("Level_1_start_1"), left.text);
            Assert.True(CLevelController.Instance.game_pause);

            Play.Do("click dialog_panel");
            string first = right.text;
            Assert.EndsWith("before dark.", first);
            Play.Do("click dialog_panel");
            Assert.Equal(line, first + right.text);
            Play.Do("click dialog_panel");
            Assert.Equal(TextReplaceController.getTextByKey("Level_1_start_3"), left.text);
            Assert.Equal("d_hero", Play.Get<Image>("canvas/dialog_panel/pers_left").sprite.name);

            bool ended = false;
            Play.Get<CDialog>("canvas").end_events.AddListener(() => ended = true);
            Play.Do("click dialog_panel");
            Assert.True(ended);
            Assert.False(PlayerLoop.Find("canvas/dialog_panel").activeSelf);
            Assert.False(CLevelController.Instance.game_pause);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void EndDialogGoesOnWithTheNextSpeakers()
        {
            Play.Level();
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
        public void TutorialHintsStartAndEndOnTheirConditions()
        {
            Play.Level();
            GameObject panel = PlayerLoop.Find("canvas/tutorial_panel");
            Text text = Label("tutorial_panel/tutorial_text");
            Play.Do("wait 0.9");
            Assert.False(panel.activeSelf);
            Play.Do("wait 0.2");
            Assert.True(panel.activeSelf);
            Assert.Equal(TextReplaceController.getTextByKey("tutorial_1"), text.text);

            Play.Do("click food_field", "wait 3");
            Assert.Equal(TextReplaceController.getTextByKey("tutorial_1"), text.text);
            Play.Do("wait 5");
            Assert.Equal(TextReplaceController.getTextByKey("tutorial_2"), text.text);

            Play.Do("click tree_1");
            GameObject second = PlayerLoop.Find("tutorials/tutorial_2");
            for (int i = 0; i < 500 && second.activeSelf; i++)
                Play.Do("wait 0.02");
            Assert.False(panel.activeSelf);
            Play.Do("wait 1.9");
            Assert.False(panel.activeSelf);
            Play.Do("wait 0.2");
            Assert.Equal(TextReplaceController.getTextByKey("tutorial_3"), text.text);
            Play.Do("wait 14.7");
            Assert.True(panel.activeSelf);
            Play.Do("wait 0.4");
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void BubbleShowsWhatIsMissingUntilItIsThere()
        {
            Play.Level();
            Text label = Label("bubble/need_row/need_text"), need = Label("bubble/need_row/need_row_count0");
            Play.Do("button worker_button", "wait 1.1", "button worker_button", "hover lumbercamp");
            Assert.Equal("Not enough:", label.text);
            Assert.Equal("20", need.text);
            Assert.NotEqual(Color.white, need.color);

            Play.Do("click food_field", "click food_field", "hover food_field");
            Assert.Equal("5", need.text);
            Assert.False(PlayerLoop.Find("canvas/bubble/income_row").activeSelf);
            Play.Do("key Alpha1");
            Assert.Equal("Need:", label.text);
            Assert.Equal("5", need.text);
            Assert.Equal(Color.white, need.color);
            Assert.True(PlayerLoop.Find("canvas/bubble/income_row").activeSelf);
            Assert.Equal("20", Label("bubble/income_row/income_row_count0").text);
        }
    }
}
