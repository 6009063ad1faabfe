/*
 * Plays level 1 through its main loops: field income, hiring, a skeleton's walk, hero and
 * mercenary fights, a boss paid step by step, the black knight, the bonfire, the ent and fire, the
 * tower, opened roads and the thawing lake. Each test starts a fresh level, gives timed commands,
 * then reads resources, stage names and animator states through the helpers below.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class LevelTests
    {
        static int Res(string name)
        {
            return CLevelController.Instance.resource.getValue(name);
        }

        static string StageOf(string name)
        {
            return Play.Get<CUniversalObject>(name).config.getCurrentStage().StageName;
        }

        static bool AnyoneIn(string state)
        {
            // Exists is true when at least one worker's current animator state has that name, and
            // false for an empty worker list.
            return CUnitController.Instance.getWorkers().Exists(w => w.getCurrentStateInfo().IsName(state));
        }

        [Fact]
        public void WorkerWorksTheFieldAndCarriesItsIncomeHome()
        {
            Play.Level();
            Play.Do("click food_field", "wait 2");
            Assert.True(Play.Get<CUniversalObject>("food_field").getFirstWorker().getCurrentStateInfo().IsName("Work"));
            // After 6.3 seconds in all, the field has paid out: food is 65 from the starting 50
            // and the field has moved on to cooldown.
            Play.Do("wait 4.3");
            Assert.Equal(65, Res("food"));
            Assert.Equal("20", Play.Get<Text>("canvas/income_texts/income_label(Clone)").text);
            Assert.Equal("cooldown", StageOf("food_field"));
        }

        [Fact]
        public void HiredWorkerAndMercenaryJoinAfterTheirDanceAndTheMercenaryPriceRises()
        {
            Play.Level();
            // Both hires take longer than 1.1 seconds: the worker count is still 3 then and 4 at
            // 2.7 seconds, and the castle's gold need has risen to 15.
            Play.Do("button worker_button", "button mercenary_button", "wait 1.1");
            Assert.Equal(3, CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER).Count);
            Play.Do("wait 1.6");
            Assert.Equal(4, CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER).Count);
            Assert.Single(CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_MERCENARY));
            Assert.Equal(15, Play.Get<CUniversalObject>("castle").config.getCurrentStage().Need.Resources.getValue("gold"));
        }

        [Fact]
        public void SkeletonLeavesItsBaseOnItsTimerWalksItsPathAndScaresAWorker()
        {
            Play.Level();
            // The skeleton exists but is hidden at 19.9 seconds. By 21.5 seconds it has left its
            // base, and 0.3 seconds after the tower clicks it is past x = -2 while a worker runs
            // home in panic.
            Play.Do("wait 19.9");
            CEnemy skeleton = Play.Get<CEnemy>("Skeleton(Clone)");
            Assert.False(skeleton.isVisible());
            Play.Do("wait 1.6", "click tower", "click tower", "click tower", "wait 0.3");
            Assert.True(skeleton.isVisible() && skeleton.transform.position.x > -2f);
            Assert.True(AnyoneIn("PanickGoHome"));
        }

        [Fact]
        public void HeroKillsAClickedSkeletonThatDropsItsSkullAndGoesBack()
        {
            Play.Level();
            Play.Do("wait 21");
            CEnemy skeleton = Play.Get<CEnemy>("Skeleton(Clone)");
            // The hero is fighting one second after the click; four seconds later the skull has
            // been counted and the skeleton is hidden.
            Play.Do("click Skeleton(Clone)", "wait 1");
            Assert.True(CUnitController.Instance.getWorkerByType(E_PEOPLE_TYPE.E_HERO).getCurrentStateInfo().IsName("Fight"));
            Play.Do("wait 4");
            Assert.Equal(1, Res("skull"));
            Assert.False(skeleton.isVisible());
        }

        [Fact]
        public void MercenariesKillTheBossWhileItsNeedIsPaidStepByStep()
        {
            Play.Level();
            // Two mercenaries are hired and 110 seconds pass before the boss is hovered. Food
            // stays at the starting 50 until the clicks, is part paid after one second (31 to 49),
            // and is 30 after three more, the bubble's need of 20 paid in full.
            Play.Do("button mercenary_button", "wait 1.2", "button mercenary_button", "wait 110", "hover green_boss(Clone)");
            Assert.Equal("20", Play.Get<Text>("canvas/bubble/need_row/need_row_count0").text);
            Play.Do("click green_boss(Clone)", "click green_boss(Clone)", "wait 1");
            Assert.InRange(Res("food"), 31, 49);
            Play.Do("wait 3");
            Assert.Equal(30, Res("food"));
            Assert.Equal(1, Res("boss_trophy"));
        }

        /// <summary>
        /// The black knight's last stage is left to the kill altar's spell.
        /// </summary>
        [Fact]
        public void BlackKnightWrecksATreeAndFallsToMercenariesPaidDuelsAndOnlyThenToTheKillAltar()
        {
            Play.Level();
            // The cheat key adds 50 swords between duels. After three clicks the knight is alive
            // but untouchable, and only the altar ends it, leaving 48 swords, the trophy and the
            // tree it wrecked.
            Play.Do("button mercenary_button", "wait 1.2", "button mercenary_button", "wait 133",
                "click black_knight(Clone)", "wait 7", "key Alpha5", "click black_knight(Clone)", "wait 9",
                "click black_knight(Clone)", "wait 9");
            CEnemy knight = Play.Get<CEnemy>("black_knight(Clone)");
            Assert.True(knight.isAlive() && knight.isUntouchable());
            Play.Do("click kill_altar", "wait 6");
            Assert.Equal(48, Res("item_sword"));
            Assert.Equal(1, Res("knight_trophy"));
            Assert.Equal("inactive", StageOf("tree_1"));
        }

        [Fact]
        public void LitBonfireBurnsTheBossAndBurnsWoodUntilItRunsOut()
        {
            Play.Level();
            // The bonfire is lit at 101 seconds. By 123 seconds the boss has burned and wood is
            // between 3 and 7, and by 133 seconds the wood is gone and the bonfire has stopped
            // working.
            Play.Do("wait 101", "button bonfire_button", "wait 22");
            Assert.Equal(1, Res("boss_trophy"));
            Assert.InRange(Res("wood"), 3, 7);
            Play.Do("wait 10");
            Assert.Equal(0, Res("wood"));
            Assert.False(Play.Get<CUniversalObject>("bonfire").is_working_now);
        }

        [Fact]
        public void EntScaresTheWoodcutterAndTheFireScaresTheMinerThenBurnsOut()
        {
            Play.Level();
            // 2.2 seconds after the woodcutter is sent, the ent is active and a worker panics. The
            // miner is sent at 20.5 seconds, and 31 seconds later the mine has paid 30 gold and
            // the fire is inactive.
            Play.Do("click tree_2", "wait 2.2");
            Assert.True(AnyoneIn("PanickGoHome"));
            Assert.True(Play.Get<Animator>("ent/main_image").GetCurrentAnimatorStateInfo(0).IsName("active"));
            Play.Do("wait 18.3", "click gold_mine", "wait 31");
            Assert.Equal(30, Res("gold"));
            Assert.Equal("inactive", StageOf("fire"));
        }

        [Fact]
        public void BuiltTowerKillsASkeletonInItsRadarAndTheCannonTurns()
        {
            Play.Level();
            // Three clicks and 5 seconds finish the tower. By 27 seconds it has killed the
            // skeleton and turned its cannon to head_1.
            Play.Do("click tower", "click tower", "click tower", "wait 5");
            Assert.Equal("tower", StageOf("tower"));
            Play.Do("wait 22");
            Assert.Equal(1, Res("skull"));
            Assert.Equal("head_1", Play.Get<SpriteRenderer>("tower/head").sprite.name);
        }

        [Fact]
        public void OpenedRoadsMarkPlacesReachableAndTheHeroTeleportsHomeWhenTheLakeThaws()
        {
            Play.Level();
            Assert.False(PlayerLoop.Find("lake/reachable_mark").activeSelf);
            // The lake's reachable mark appears only after the road blocker is cleared; the altar
            // and the chest trip that follow leave time for the lake to thaw.
            Play.Do("click road_blocker", "wait 6");
            Assert.True(PlayerLoop.Find("lake/reachable_mark").activeSelf);
            Play.Do("click lake_altar", "wait 14");
            Assert.True(PlayerLoop.Find("chest/exclamation").activeSelf);
            Play.Do("click chest", "wait 8");
            Assert.Equal(60, Res("gold"));
            Assert.Equal("2", Play.Get<Text>("canvas/inventory_panel/item_text0").text);
            // the lake thawed while the hero opened the chest: on his way back he is blasted home,
            // seconds before a walk over the lake would have brought him there
            Assert.Equal("water", StageOf("lake"));
            // Position equality is exact per float, so the hero must stand exactly on waypoint 0.
            Assert.Equal(CWaypoins.Instance.getPoint(0).position, PlayerLoop.Find("hero").transform.position);
        }
    }
}
