/*
 * Checks the level's timers against spells, profile bonuses and difficulty: the gold medal and day
 * images, the day/night flag, the medal kept in relax mode, and the field's sprite sequence while
 * it works. Each test reads UI fill amounts or CLevelTiming.Instance after fixed waits, so the
 * expected numbers follow from those waits.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class TimingRulesTests
    {
        static bool Shown(string name)
        {
            return PlayerLoop.Find("canvas/timing_panel/" + name).activeSelf;
        }

        [Fact]
        public void FreezePauseStopsMedalAndDayTimersButNotTheLevelClock()
        {
            Play.Level();
            CLevelTiming timing = CLevelTiming.Instance;
            Image gold = Play.Get<Image>("canvas/timing_panel/gold_image");
            Image day = Play.Get<Image>("canvas/timing_panel/day_timer");
            Play.Do("click freeze_altar", "wait 7");
            Assert.Equal("active_stage", Play.Get<CUniversalObject>("freeze_altar").config.getCurrentStage().StageName);
            // Values are taken once the freeze is active. Five more seconds must leave both fills
            // unchanged while the level clock still advances by 5, and after the spell the gold
            // fill falls again.
            float gold_fill = gold.fillAmount, day_fill = day.fillAmount, clock = timing.game_main_timer;
            Play.Do("wait 5");
            Assert.Equal(gold_fill, gold.fillAmount);
            Assert.Equal(day_fill, day.fillAmount);
            Assert.Equal(clock + 5, timing.game_main_timer, 1);
            Play.Do("wait 6");
            Assert.True(gold.fillAmount < gold_fill);
        }

        [Fact]
        public void ProfileBonusesStretchGoldAndDayTimers()
        {
            ResultRulesTests.Level("bonus14_=1", "bonus19_=1");
            CLevelTiming timing = CLevelTiming.Instance;
            Play.Do("wait 30");
            // With both bonuses the gold fill after 30 s is 100/130, as for a 130 s span. Day
            // turns to night between 69.9 and 70.1 s and is back by 95.2 s.
            Assert.Equal(100f / 130, Play.Get<Image>("canvas/timing_panel/gold_image").fillAmount, 2);
            Play.Do("wait 39.9");
            Assert.True(timing.day_or_night);
            Play.Do("wait 0.2");
            Assert.False(timing.day_or_night);
            Play.Do("wait 25.1");
            Assert.True(timing.day_or_night);
        }

        [Fact]
        public void RelaxModeKeepsTheGoldMedal()
        {
            ResultRulesTests.Level("difficulty=0");
            // After 125 s in relax mode the medal is still 3 and the gold image is still shown.
            Play.Do("wait 125");
            Assert.Equal(3, CLevelTiming.Instance.medal);
            Assert.True(Shown("gold_image"));
        }

        [Fact]
        public void FieldImagesStepOneByOneWithItsWork()
        {
            Play.Level();
            SpriteRenderer image = Play.Get<SpriteRenderer>("food_field/main_image");
            string seen = "";
            Play.Do("click food_field");
            for (int i = 0; i < 50; i++)
            {
                Play.Do("wait 0.1");
                // A name is appended only when it differs from the last one seen, so the result
                // lists each sprite once, in the order shown over 5 s.
                if (!seen.EndsWith(image.sprite.name + " "))
                    seen += image.sprite.name + " ";
            }
            Assert.Equal("food_field field_0 field_1 field_2 ", seen);
        }
    }
}
