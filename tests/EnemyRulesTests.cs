/*
 * Pushes enemies and bosses into edge cases: a base tied to the lake, step-by-step payment of a
 * boss's need, super damage for a late hire, the boss bubble, a failed payment, a looping path and
 * a black knight killed early. Some tests call game methods directly (GoToNextStage, getNextStep,
 * HitEnemy) and let a short wait pass before reading the result.
 */
using game;
using UnityEngine;
using Xunit;

namespace tests
{
    public class EnemyRulesTests
    {
        [Fact]
        public void BlockedBaseSwitchesOnAndOffWithItsBlocker()
        {
            Play.Level();
            // Base 1 starts disabled and flips with each stage step of the lake; the 0.1-second
            // waits let the change reach the base before it is read.
            EnemyBase witches = CEnemyController.Instance.enemies_base[1];
            CUniversalObject lake = Play.Get<CUniversalObject>("lake");
            Assert.False(witches.Enable);
            lake.GoToNextStage();
            Play.Do("wait 0.1");
            Assert.True(witches.Enable);
            lake.GoToNextStage();
            Play.Do("wait 0.1");
            Assert.False(witches.Enable);
        }

        [Fact]
        public void NextStepPaysUpToTheNeedOrNothing()
        {
            Play.Level();
            NeedStepByStep boss = Play.Get<NeedStepByStep>("green_boss(Clone)");
            ResourceList res = CLevelController.Instance.resource;
            // Two worker hires leave 10 of the starting 50 food.
            Play.Do("button worker_button", "wait 1.1", "button worker_button");
            Assert.Equal(10, res.getValue("food"));
            Assert.Equal(-1f, boss.getNextStep(3, 2));
            Assert.Equal(10, res.getValue("food"));
            Assert.Equal(0f, boss.getRatio());
            // Worked against the boss's need of 20 food: (2, 2) takes 8 food, 10 to 2, and returns
            // 0.4 = 8/20. Alpha1 then adds 50 (52 in all), and (4, 4) takes the remaining 12,
            // returns 1 and leaves 40.
            Assert.Equal(0.4f, boss.getNextStep(2, 2));
            Assert.Equal(2, res.getValue("food"));
            Play.Do("key Alpha1");
            Assert.Equal(1f, boss.getNextStep(4, 4));
            Assert.Equal(40, res.getValue("food"));
        }

        [Fact]
        public void MercenaryHiredDuringTheSuperSpellGetsTheSuperDamage()
        {
            Play.Level();
            // Here the hire comes after the spell has been cast with Alpha3 and 9 seconds, unlike
            // AltarAndMenuTests, where the mercenary is hired before it.
            Play.Do("key Alpha3", "click mercenary_altar", "wait 9", "button mercenary_button", "wait 3");
            Assert.Equal(1000f, Play.Get<FightingWeapon>("mercenary(Clone)").damage);
        }

        [Fact]
        public void HoveredBossBubbleGoesWhenTheBossDies()
        {
            Play.Level();
            Play.Do("button mercenary_button", "wait 1.2", "button mercenary_button", "wait 110", "hover green_boss(Clone)", "wait 0.1");
            // The bubble's z is the visibility check: -25 while it shows the hovered boss, and 100
            // once two clicks and 5 seconds have killed the boss.
            Transform bubble = PlayerLoop.Find("canvas/bubble").transform;
            Assert.Equal(-25, bubble.position.z);
            Play.Do("click green_boss(Clone)", "click green_boss(Clone)", "wait 5");
            Assert.Equal(100, bubble.position.z);
        }

        [Fact]
        public void BossFightStopsWhenThePaymentFails()
        {
            Play.Level();
            Play.Do("button mercenary_button", "wait 1.2", "button mercenary_button", "wait 1.2");
            Play.Do("button worker_button", "wait 1.1", "button worker_button", "wait 110");
            CEnemy boss = Play.Get<CEnemy>("green_boss(Clone)");
            Assert.True(boss.isVisible());
            Play.Do("click green_boss(Clone)", "click green_boss(Clone)", "wait 8");
            ResourceList res = CLevelController.Instance.resource;
            // Two hires leave only 10 food against the boss's 20, so the fight stops part way.
            // paid turns the ratio back into food and must lie between 1 and 19, and food is 10
            // less its whole part: for example, a ratio of 0.45 gives 9 and leaves 1.
            float paid = Play.Get<NeedStepByStep>("green_boss(Clone)").getRatio() * 20;
            Assert.InRange(paid, 1, 19);
            Assert.Equal(10 - (int)paid, res.getValue("food"));
            Assert.True(boss.isAlive());
            Assert.Equal(0, boss.getActiveWarriorsCount());
            Assert.Equal(0, res.getValue("boss_trophy"));
            Assert.False(PlayerLoop.Find("boss_marker(Clone)/markers/m1").activeSelf);
            foreach (CWorker w in CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_MERCENARY))
                Assert.False(w.transform.Find("image").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fight"));
        }

        [Fact]
        public void BossClickWhileTheOnlyMercenaryFightsTheKnightCommitsNoSlot()
        {
            Play.Level();
            // With the only mercenary fighting the knight after 134 seconds, clicking the boss
            // must leave its first marker off.
            Play.Do("button mercenary_button", "wait 134", "click black_knight(Clone)", "wait 1", "click green_boss(Clone)", "wait 0.1");
            Assert.False(PlayerLoop.Find("boss_marker(Clone)/markers/m1").activeSelf);
        }

        [Fact]
        public void WitchOnAClosedLoopWalksItOnceMore()
        {
            Play.Level();
            // east_path becomes a loop that starts and ends at x = 8 and turns at 6, and the lake
            // step enables the witches' base. After 67.5 seconds a visible witch must stand
            // between x 6 and 7.5, away from the loop's end point.
            System.Array.Find(PlayerLoop.Find("enemies").GetComponents<Graf>(), g => g.graph_name == "east_path").points = new() { new Vector3(8, 0), new Vector3(6, 0), new Vector3(8, 0) };
            Play.Get<CUniversalObject>("lake").GoToNextStage();
            Play.Do("wait 67.5");
            CEnemy witch = CEnemyController.Instance.enemies_base[1].enemies.Find(e => e.isVisible());
            Assert.InRange(witch.transform.position.x, 6f, 7.5f);
        }

        [Fact]
        public void BlackKnightKilledWhileWindingUpWrecksNothing()
        {
            Play.Level();
            Play.Do("wait 140.5");
            EnemyBlackKnight knight = Play.Get<EnemyBlackKnight>("black_knight(Clone)");
            // Vector3 equality compares each float exactly, so the knight must stand at exactly
            // (2, -1, 0) at 140.5 seconds.
            Assert.Equal(new Vector3(2, -1), knight.transform.position);
            // Three hits land during the wind-up; three seconds later tree_1 must still be active
            // and the knight no longer moving.
            for (int stage = 1; stage <= 3; stage++)
                knight.HitEnemy(-1);
            Play.Do("wait 3");
            Assert.Equal("active", Play.Get<CUniversalObject>("tree_1").config.getCurrentStage().StageName);
            Assert.False(knight.isMoving);
        }
    }
}
