/*
 * Drives level 1 and the start, cartoon and map scenes through Play's text commands, then reads
 * the scene back: resource counts, a CUniversalObject's current stage name, animator states, UI
 * text and active flags. Small static helpers wrap those reads, so each test is a command script
 * followed by assertions. Each wait gives an action time to finish before its result is checked.
 * The one static setting a test changes, Scenes.build_type, is saved and put back by the cheat
 * test.
 */
using System.IO;
using System.Linq;
using example;
using game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    /// <summary>
    /// The altars, bubbles, dialog, tutorial, timing, level end, menus, cheats, the map and the
    /// cursors, each played with the example's typed commands (the kill altar also ends the black
    /// knight in LevelTests).
    /// </summary>
    public class AltarAndMenuTests
    {
        /// <summary>
        /// 50 mana by the cheat key, then a worker presses the altar and its effect starts.
        /// </summary>
        static void Altar(string kind, float wait = 8)
        {
            // The three commands run in this order. The default 8-second wait covers most altars,
            // and callers pass a longer (9, 10) or shorter (7, 7.5) wait where their altar's
            // effect needs it before the assertions.
            Play.Do("key Alpha4", "click " + kind + "_altar", "wait " + wait);
        }

        /// <summary>
        /// Every scene object of that name, inactive ones too (as the example's show).
        /// </summary>
        static GameObject[] All(string name)
        {
            // Walks every root's whole transform tree with includeInactive true, so objects that
            // are switched off still match. Several objects with one name give several entries and
            // none gives an empty array, which the ice-block, shield and mark counts rely on.
            return PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true))
                .Where(t => t.name == name).Select(t => t.gameObject).ToArray();
        }

        static int Res(string name)
        {
            // Reads the level's shared ResourceList, so the value includes every cheat key and
            // payment made earlier in the same test.
            return CLevelController.Instance.resource.getValue(name);
        }

        static CUniversalObject Obj(string name)
        {
            return Play.Get<CUniversalObject>(name);
        }

        static bool InState(GameObject go, string state)
        {
            // Only animator layer 0 is checked.
            return go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        static string Text(string path)
        {
            return Play.Get<Text>(path).text;
        }

        [Fact]
        public void FreezeAltarFreezesEnemiesUnderIceAndPausesTheMedalTimer()
        {
            Play.Level();
            Play.Do("wait 15");
            Altar("freeze");
            // Single fails the test unless the enemy controller holds exactly one enemy at this
            // point.
            CEnemy skeleton = CEnemyController.Instance.getAllEnemies().Single();
            // Position and gold medal fill are sampled after the spell and must be exactly
            // unchanged two seconds later, showing that the skeleton stands still and the medal
            // timer is stopped rather than slowed.
            float x = skeleton.transform.position.x, fill = Play.Get<Image>("canvas/timing_panel/gold_image").fillAmount;
            Play.Do("wait 2");
            Assert.False(skeleton.transform.Find("image").GetComponent<Animator>().enabled);
            Assert.Equal(x, skeleton.transform.position.x);
            Assert.Single(All("ice_block(Clone)"));
            Assert.Equal(fill, Play.Get<Image>("canvas/timing_panel/gold_image").fillAmount);
        }

        [Fact]
        public void LakeAltarFreezesTheLake()
        {
            Play.Level();
            Altar("lake");
            Assert.Equal("inactive", Obj("lake").config.getCurrentStage().StageName);
            Assert.Equal(1f, Play.Get<SpriteRenderer>("lake/main_image").color.a);
            Assert.False(Obj("lake").isBlockingRoad());
        }

        [Fact]
        public void GoldAltarRefillsTheMine()
        {
            Play.Level();
            // One worked round (click, then 8 seconds) moves the mine from stage1 to stage2, so
            // the refill can be seen as a return to stage1.
            Play.Do("click gold_mine", "wait 8");
            Assert.Equal("stage2", Obj("gold_mine").config.getCurrentStage().StageName);
            Altar("gold", 9);
            Assert.Equal("stage1", Obj("gold_mine").config.getCurrentStage().StageName);
            Assert.True(Play.Get<ParticleSystem>("gold_mine/gold_anim").isPlaying);
        }

        [Fact]
        public void TreeAltarRegrowsACutTree()
        {
            Play.Level();
            // Seven seconds of cutting leave the tree inactive; the regrow must show both in the
            // stage and in the grow animation.
            Play.Do("click tree_1", "wait 7");
            Assert.Equal("inactive", Obj("tree_1").config.getCurrentStage().StageName);
            Altar("tree", 9);
            Assert.Equal("active", Obj("tree_1").config.getCurrentStage().StageName);
            Assert.True(InState(PlayerLoop.Find("tree_1/main_image"), "grow"));
        }

        [Fact]
        public void HarvestAltarLocksVisibleWorkersInIceUntilABlockIsBroken()
        {
            Play.Level();
            Altar("harvest", 7.5f);
            // Single requires exactly one worker with a WorkerIceBlock component, so capturing
            // none or several fails here.
            CWorker captive = CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER).Single(w => w.GetComponent<WorkerIceBlock>());
            Assert.True(InState(captive.transform.Find("image").gameObject, "PauseWait"));
            // Clicking the block and waiting 10 seconds must free the worker, whose WorkerIceBlock
            // is then gone.
            Play.Do("click ice_block(Clone)", "wait 10");
            Assert.Null(captive.GetComponent<WorkerIceBlock>());
            // The expected mana is kept as the written sum: 70, then 5 less and 3 more, giving 68.
            Assert.Equal(70 - 5 + 3, Res("mana"));
        }

        [Fact]
        public void KillAltarKillsAnOrdinarySkeletonToo()
        {
            Play.Level();
            // Unlike the helper, no mana key is pressed first, and the kill is counted by the
            // single skull it adds.
            Play.Do("wait 18", "click kill_altar", "wait 8");
            Assert.Empty(CEnemyController.Instance.getAllEnemies());
            Assert.Equal(1, Res("skull"));
        }

        [Fact]
        public void FougasAltarBreaksTheTower()
        {
            Play.Level();
            // Three clicks and 6 seconds build the tower, which must be working first so the
            // fougas spell can be seen turning it to ruins and disabling it.
            Play.Do("click tower", "click tower", "click tower", "wait 6");
            Assert.True(Play.Get<Tower>("tower").isEnabled());
            Altar("fougas", 10);
            Assert.Equal("ruins", Obj("tower").config.getCurrentStage().StageName);
            Assert.False(Play.Get<Tower>("tower").isEnabled());
        }

        [Fact]
        public void SilenceAltarSilencesTheAltars()
        {
            Play.Level();
            Altar("silence", 7);
            Assert.False(PlayerLoop.Find("gold_altar/indicator").activeSelf);
            // After silence, pressing the gold altar and waiting a second leaves mana at 65 and
            // the altar stuck in press_stage.
            Play.Do("click gold_altar", "wait 1");
            Assert.Equal(65, Res("mana"));
            Assert.Equal("press_stage", Obj("gold_altar").config.getCurrentStage().StageName);
        }

        [Fact]
        public void FieldAltarShortensFieldWork()
        {
            Play.Level();
            Altar("field", 7);
            Assert.True(PlayerLoop.Find("food_field/leafs").activeSelf);
            // The new work time is read from the field stage's config, so the altar must change
            // the stage data itself, here to 2.
            Assert.Equal(2f, Obj("food_field").config.getStageByName("field").WorkTime);
        }

        [Fact]
        public void SpeedAltarSpeedsUpWorkers()
        {
            Play.Level();
            Altar("speed");
            Assert.True(CUnitController.Instance.inc_work_speed);
            // Assert.All passes on an empty list, so this check leans on the level's three
            // starting workers (see LevelStartTests).
            Assert.All(CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER), w => Assert.Equal(6f, w.speed));
        }

        [Fact]
        public void MercenaryAltarGivesSuperDamageAndDoublesTheCastlePrice()
        {
            Play.Level();
            // The mercenary is hired before the altar so that a mercenary(Clone) exists to carry
            // the 1000 damage; EnemyRulesTests covers one hired after the spell.
            Play.Do("button mercenary_button");
            Altar("mercenary", 9);
            Assert.Equal(1000f, Play.Get<FightingWeapon>("mercenary(Clone)").damage);
            Assert.Equal(1000f, Play.Get<FightingWeapon>("hero").damage);
            Assert.Equal(2, Play.Get<NeedStepByStep>("castle").static_factor);
        }

        [Fact]
        public void ShieldAltarPutsShieldsOnWorkers()
        {
            Play.Level();
            Altar("shield", 10);
            // Only shields whose direct parent is named worker(Clone) count, so three matches mean
            // each of the three starting workers got one; the invisibility marks below are counted
            // the same way.
            GameObject[] shields = All("shield").Where(s => s.transform.parent.name == "worker(Clone)").ToArray();
            Assert.Equal(3, shields.Length);
            Assert.All(shields, s => Assert.True(s.activeSelf));
        }

        [Fact]
        public void UntouchAltarMakesWorkersUntouchable()
        {
            Play.Level();
            Altar("untouch", 10);
            GameObject[] marks = All("invisible_particle").Where(s => s.transform.parent.name == "worker(Clone)").ToArray();
            Assert.Equal(3, marks.Length);
            Assert.All(marks, s => Assert.True(s.activeSelf));
        }

        [Fact]
        public void BubbleShowsTheNeedAndRefreshesWhenResourcesChange()
        {
            Play.Level();
            // Two hires leave 10 food, as EnemyRulesTests reads after the same commands. The
            // bubble shows Not enough with 20, and once Alpha1 adds 50 it must switch to Need with
            // 30 without a second hover.
            Play.Do("button worker_button", "wait 1.1", "button worker_button", "hover lumbercamp", "wait 0.1");
            Assert.Equal("Lumber camp", Text("canvas/bubble/title"));
            Assert.Equal("Not enough:", Text("canvas/bubble/need_row/need_text"));
            Assert.Equal("20", Text("canvas/bubble/need_row/need_row_count0"));
            Play.Do("key Alpha1");
            // The two labels are joined with a space and compared as one string.
            Assert.Equal("Need: 30", Text("canvas/bubble/need_row/need_text") + " " + Text("canvas/bubble/need_row/need_row_count0"));
        }

        [Fact]
        public void StartDialogPagesALongLineAndCloses()
        {
            // No command runs before the first read, so the opening dialog's first line must
            // already be in the left bubble.
            Play.Start("Level_1");
            Assert.Equal(TextReplaceController.getTextByKey("Level_1_start_1"), Text("canvas/dialog_panel/bubble_left/text_left"));
            Play.Do("click dialog_panel");
            // After one click only the first page of the long second line shows. The next click
            // shows the rest, the two pages joined must equal the whole text, and a non-empty
            // first page proves the line was really split.
            string first = Text("canvas/dialog_panel/bubble_right/text_right");
            Play.Do("click dialog_panel");
            Assert.Equal(TextReplaceController.getTextByKey("Level_1_start_2"), first + Text("canvas/dialog_panel/bubble_right/text_right"));
            Assert.NotEqual("", first);
            // Two more clicks run past the dialog's end, which then hides its panel.
            Play.Do("click dialog_panel", "click dialog_panel");
            Assert.False(PlayerLoop.Find("canvas/dialog_panel").activeSelf);
        }

        [Fact]
        public void TutorialHintsFollowOneAnother()
        {
            Play.Level();
            // The first hint is up after 1.5 seconds. Working the field for 7 seconds must hide
            // tutorial_1's object and bring up the second hint's text.
            Play.Do("wait 1.5");
            Assert.Equal(TextReplaceController.getTextByKey("tutorial_1"), Text("canvas/tutorial_panel/tutorial_text"));
            Play.Do("click food_field", "wait 7");
            Assert.False(PlayerLoop.Find("tutorials/tutorial_1").activeSelf);
            Assert.Equal(TextReplaceController.getTextByKey("tutorial_2"), Text("canvas/tutorial_panel/tutorial_text"));
        }

        [Fact]
        public void TimingRunsMedalWindowsAndDayAndNight()
        {
            Play.Level();
            // The waits add up, so the checks fall at 30, 65 and 125 seconds: at 30 the gold fill
            // is 0.75 to two decimals, by 65 it is night, and by 125 the gold window has closed
            // and the medal is 2.
            Play.Do("wait 30");
            Assert.Equal(0.75f, Play.Get<Image>("canvas/timing_panel/gold_image").fillAmount, 2);
            Play.Do("wait 35");
            Assert.False(CLevelTiming.Instance.day_or_night);
            Play.Do("wait 60");
            Assert.False(PlayerLoop.Find("canvas/timing_panel/gold_image").activeSelf);
            Assert.Equal(2, CLevelTiming.Instance.medal);
        }

        [Fact]
        public void ObjectivesMetEndTheLevelWithResultsAndProfile()
        {
            Play.Level();
            // Building the mill and the lumber camp meets the objective. Two clicks close the end
            // dialog before the results fill in, and the profile gets level1_medal 3, the value
            // the map test shows as gold.
            Play.Do("click mill", "click lumbercamp", "wait 9");
            Assert.True(PlayerLoop.Find("canvas/fireworks").activeSelf);
            Play.Do("click dialog_panel", "click dialog_panel", "wait 6");
            Assert.Equal("Buildings constructed: 2", Text("canvas/level_result_panel/buildings_text"));
            Assert.Equal("Total: 10000", Text("canvas/level_result_panel/total_text"));
            Assert.Equal(3, CProfileManager.getProperty("level1_medal"));
        }

        [Fact]
        public void ContinueGoesToTheCartoonAndTheMenuConfirmsAMove()
        {
            Play.Level();
            // KeypadEnter ends the level, as the cheat test also shows. After the end dialog the
            // continue button loads Cartoon_1, and the second Play.Level reloads the level for the
            // menu part.
            Play.Do("key KeypadEnter", "wait 3", "click dialog_panel", "click dialog_panel", "wait 1.2", "button continue_button");
            Assert.Equal("Cartoon_1", SceneManager.GetActiveScene().name);
            Play.Level();
            Play.Do("key Escape", "button map_button");
            // The map button pauses play with a time scale of 0 and asks first; only yes_button
            // changes the scene.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(PlayerLoop.Find("canvas/in_game_menu/simple_panel").activeSelf);
            Play.Do("button yes_button");
            Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void CheatKeysWorkOnlyInCheatBuilds()
        {
            // Scenes.build_type is static, so it is saved here and put back in finally, even when
            // an assertion throws, so the collection build does not carry over into later tests.
            BUILDS_TYPE build = Scenes.build_type;
            try
            {
                Scenes.build_type = BUILDS_TYPE.COLLECTION;
                Play.Level();
                Play.Do("key Alpha1");
                // In the collection build the key changes nothing, and food stays at the starting
                // 50.
                Assert.Equal(50, Res("food"));
            }
            finally
            {
                Scenes.build_type = build;
            }
            // Back in the saved build, Alpha1 adds 50 food (50 to 100), Alpha5 gives 50 swords and
            // KeypadEnter brings the fireworks of a finished level.
            Play.Level();
            Play.Do("key Alpha1", "key Alpha5", "key KeypadEnter", "wait 1");
            Assert.Equal(100, Res("food"));
            Assert.Equal(50, Res("item_sword"));
            Assert.True(PlayerLoop.Find("canvas/fireworks").activeSelf);
        }

        [Fact]
        public void MapShowsProgressAndStartsALevel()
        {
            // The profile is written as key=value lines into a fresh temporary folder that is
            // handed to Play.Start, so no earlier profile is found there.
            string dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllLines(Path.Combine(dir, "profile.txt"), new[] { "level1_medal=3", "level2_medal=-1" });
            Play.Start("MapScene", dir);
            // With level1_medal at 3, the map counts one level done out of 50, draws Level_1 with
            // the gold icon and sets award1_ to 1.
            Assert.Equal("1/50", Text("map_canvas/complete_se_text"));
            Assert.Equal("gold_icon", Play.Get<Image>("map_canvas/map/Level_1").sprite.name);
            Assert.Equal(1, CProfileManager.getProperty("award1_"));
            Play.Do("button Level_1", "button play_button");
            Assert.Equal("Level_1", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void CursorsFollowTheButtonAndWhatIsHovered()
        {
            Play.Level();
            // The button switches custom cursors on, and hovering then picks the cursor by target
            // (finger over the field, attack over a skeleton). A second press returns to the
            // system cursor, which is a null texture.
            Play.Do("button cursor_button");
            Assert.Equal("game_cursor", Cursor.texture.name);
            Play.Do("hover food_field");
            Assert.Equal("finger_cursor", Cursor.texture.name);
            Play.Do("leave food_field", "hover Skeleton(Clone)");
            Assert.Equal("attack_cursor", Cursor.texture.name);
            Play.Do("button cursor_button");
            Assert.Null(Cursor.texture);
        }
    }
}
