/*
 * Drives whole levels and the map scene from a temporary profile folder to check what a win writes
 * back: total points, medals, completion counts, best and last times and totals, the running
 * full-game total and the award counters. Profile writes the key=value file and Level starts
 * Level_1 on it, clicking through the opening dialog. Win plays on to the results screen, and
 * Saved parses the file the game wrote, so every test reads the profile only after the game has
 * saved it. The last three tests check how the map reads medals and keeps the level number across
 * scene loads.
 */
using System.Collections.Generic;
using System.IO;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class ResultRulesTests
    {
        /// <summary>
        /// A profile folder holding these key=value lines.
        /// </summary>
        internal static string Profile(params string[] lines)
        {
            // A new temporary directory per call keeps tests from sharing a profile.
            string dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllLines(Path.Combine(dir, "profile.txt"), lines);
            return dir;
        }

        /// <summary>
        /// Level_1 on a profile of normal difficulty and these lines, its start dialog closed.
        /// </summary>
        internal static string Level(params string[] profile)
        {
            // difficulty=1 comes first, so a later line with the same key, as in
            // RelaxModeKeepsTheGoldMedal's difficulty=0, follows it in the file; that test relies
            // on the game using the later value.
            string dir = Profile(["difficulty=1", .. profile]);
            Play.Start("Level_1", dir);
            Play.Do("click dialog_panel", "click dialog_panel", "click dialog_panel", "click dialog_panel");
            return dir;
        }

        static Dictionary<string, int> Saved(string dir)
        {
            Dictionary<string, int> saved = new Dictionary<string, int>();
            // Each line is split on '=' into a key and an integer value. A repeated key keeps its
            // last value, and a line without '=' or with a non-integer value throws.
            foreach (string line in File.ReadAllLines(Path.Combine(dir, "profile.txt")))
                saved[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
            return saved;
        }

        /// <summary>
        /// 50 food gathered, a win at 12 s, the end dialog read, the results shown.
        /// </summary>
        static void Win()
        {
            Play.Do("key Alpha1", "wait 12", "key KeypadEnter", "wait 3.5", "click dialog_panel", "click dialog_panel", "wait 1.5");
        }

        [Fact]
        public void FirstWinScoresGoldAndStartsTheRecords()
        {
            string dir = Level("isShowHint=1");
            Win();
            CLevelResult result = Play.Get<CLevelResult>("canvas/level_result_panel");
            // 50 gathered food at 5 points each plus 10000 gives 10250, the figure the profile's
            // best and full-game totals must match.
            Assert.Equal(50 * 5 + 10000, result.total_points);
            Assert.True(Play.Get<Image>("canvas/level_result_panel/gold_medal").enabled);
            Assert.False(Play.Get<Image>("canvas/level_result_panel/silver_medal").enabled);
            var p = Saved(dir);
            Assert.Equal(3, p["level1_medal"]);
            // A first win also writes level2_medal as -1.
            Assert.Equal(-1, p["level2_medal"]);
            Assert.Equal(1, p["level1_complete_count"]);
            // The best time is the level clock in whole seconds, truncated by the int cast.
            Assert.Equal((int)CLevelTiming.Instance.game_main_timer, p["level1_best_time"]);
            Assert.Equal(10250, p["level1_best_total"]);
            Assert.Equal(10250, p["full_game_total"]);
            Assert.Equal(1, p["award1_"]);
            Assert.Equal(1, p["award24_"]);
            Assert.Equal(1, p["award2_"]);
            Assert.Equal(50, p["award14_"]);
            Assert.Equal(1, p["award30_"]);
            Assert.Equal(1, p["award25_"]);
            Assert.Equal(1, p["last_competed_level"]);
        }

        [Fact]
        public void LaterWinKeepsOnlyTheBetterRecords()
        {
            // Stored best time 10 beats this win and must stay. Best total 5000 is below 10250 and
            // must be replaced, and the last values are overwritten either way.
            string dir = Level("level1_medal=2", "level2_medal=2", "level1_complete_count=2", "level1_best_time=10",
                "level1_last_total=20000", "level1_best_total=5000", "full_game_total=7000",
                "award1_=4", "award24_=6", "award2_=7", "award14_=100", "award5_=3");
            // Witch progress of 2 is added before the win, and the run must still end with
            // award25_ at 0.
            CInGameAwards.Instance.addProgress("witch", 2);
            Win();
            var p = Saved(dir);
            Assert.Equal(3, p["level1_medal"]);
            Assert.Equal(2, p["level2_medal"]);
            Assert.Equal(3, p["level1_complete_count"]);
            Assert.Equal(10, p["level1_best_time"]);
            Assert.Equal((int)CLevelTiming.Instance.game_main_timer, p["level1_last_time"]);
            Assert.Equal(10250, p["level1_best_total"]);
            Assert.Equal(10250, p["level1_last_total"]);
            // The full-game total moves by the change in the level's best total: 7000 + (10250 -
            // 5000) = 12250.
            Assert.Equal(7000 + 10250 - 5000, p["full_game_total"]);
            // award1_ and award5_ go up by one. award24_, award2_ and award14_ keep stored values
            // that are larger than what this run gives.
            Assert.Equal(5, p["award1_"]);
            Assert.Equal(6, p["award24_"]);
            Assert.Equal(7, p["award2_"]);
            Assert.Equal(100, p["award14_"]);
            Assert.Equal(5, p["award5_"]);
            Assert.Equal(0, p["award25_"]);
        }

        [Fact]
        public void CollectionMapCountsOnlyCollectionMedals()
        {
            // Neither entry adds to the count: a 3 on level5 and a -1 on level51 both leave it at
            // 0/5.
            Play.Start("MapScene", Profile("level5_medal=3", "level51_medal=-1"));
            Assert.Equal("0/5", Play.Get<Text>("complete_ce_text").text);
        }

        [Fact]
        public void ReloadKeepsTheLevelNumberAsTheSecondControllerGoesInItsAwake()
        {
            Play.Start("MapScene");
            // Setting the number and then reloading the same scene checks that the controller
            // created by the new scene does not reset the static level number in its Awake.
            GameController.Current_level_number = 53;
            UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");
            Play.Do("wait 0.1");
            Assert.Equal(53, GameController.Current_level_number);
        }

        [Fact]
        public void BackFromAMiniGameTheMapShowsTheMapOfItsNode()
        {
            Play.Start("MapScene");
            // Both numbers return to the map, and Level_1's node is shown only after 101.
            foreach (int level in new[] { 101, 106 })
            {
                GameController.Current_level_number = level;
                UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");
                Play.Do("wait 1");
                Assert.Equal(level == 101, PlayerLoop.Find("map_canvas/map/Level_1").activeSelf);
            }
        }
    }
}
