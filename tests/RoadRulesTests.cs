/*
 * Checks the waypoint road graph held by CWaypoins.Instance and how units move on it. This covers
 * shortest paths, dead ends, how far a path runs before a blocking object, and which marked
 * objects can be reached. It also covers what happens to workers, altars and walkers when a lake
 * or blocker changes stage. Tests drive stages directly with GoToNextStage or through clicks and
 * waits, then read paths as waypoint indices and positions in world units.
 */
using game;
using UnityEngine;
using Xunit;

namespace tests
{
    public class RoadRulesTests
    {
        /// <summary>
        /// Reads the active state of the object's reachable_mark child.
        /// </summary>
        static bool Reachable(string name)
        {
            return PlayerLoop.Find(name + "/reachable_mark").activeSelf;
        }

        [Fact]
        public void RoadGraphGivesShortestTwoWayPathsAndDeadEnds()
        {
            Play.Level();
            CWaypoins roads = CWaypoins.Instance;
            // the altar road is shorter than the two hops through waypoint 1
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8 }, roads.getPath(2, 8));
            // roads listed on their far end only
            Assert.Equal(new[] { 0, 33, 34, 35 }, roads.getPath(0, 35));
            // A path from a point to itself is that single point. IsLeaf is true at the dead end
            // 23 and false at 22 and at the start point 0.
            Assert.Equal(new[] { 5 }, roads.getPath(5, 5));
            Assert.True(roads.IsLeaf(23));
            Assert.False(roads.IsLeaf(22));
            Assert.False(roads.IsLeaf(0));
        }

        [Fact]
        public void BlockersAreReachedButNotCrossed()
        {
            Play.Level();
            CWaypoins roads = CWaypoins.Instance;
            var east = roads.getPath(0, 23);
            // isRoadDangerIndex gives the index in the path where it meets a blocker: 5 on the way
            // to 23, and -1 when nothing blocks. Once road_blocker goes inactive, the stop on the
            // same path moves to index 7.
            Assert.Equal(5, roads.isRoadDangerIndex(east));
            Assert.Equal(-1, roads.isRoadDangerIndex(roads.getPath(0, 30)));
            Assert.True(Reachable("road_blocker"));
            Assert.False(Reachable("lake"));
            Assert.False(Reachable("chest"));
            // a walk from a blocker leaves it, the other blocker stops it
            roads.MarkAllReachablePointFrom(21);
            Assert.Equal(1, roads.getPoint(23).search_type);
            Assert.Equal(1, roads.getPoint(19).search_type);
            Assert.Equal(0, roads.getPoint(18).search_type);

            Play.Do("click road_blocker", "wait 6");
            Assert.Equal("inactive", Play.Get<CUniversalObject>("road_blocker").config.getCurrentStage().StageName);
            Assert.Equal(7, roads.isRoadDangerIndex(east));
            Assert.True(Reachable("lake"));
            Assert.False(Reachable("chest"));
        }

        [Fact]
        public void LakeAltarNeedsNothingWhileEveryWorkerIsStuckAndItsNeedComesBack()
        {
            Play.Level();
            CUniversalObject lake = Play.Get<CUniversalObject>("lake");
            Stage press = Play.Get<CUniversalObject>("lake_altar").config.getStageByName("press_stage");
            // With the blocker and lake moved on, every worker is sent toward 23. The lake's
            // second change after 9.5 s leaves all of them with a road problem, and while it lasts
            // the press stage needs nothing. The lake's third change brings the need of 5 mana
            // back.
            Play.Get<CUniversalObject>("road_blocker").GoToNextStage();
            lake.GoToNextStage();
            foreach (CWorker w in CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER))
                w.moveTo(23);
            Play.Do("wait 9.5");
            lake.GoToNextStage();
            Play.Do("wait 5");
            Assert.All(CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER), w => Assert.True(w.hasProblemOnRoad()));
            Assert.True(press.Need.Resources.isEmpy());
            lake.GoToNextStage();
            Play.Do("wait 1");
            Assert.Equal(5, press.Need.Resources.getValue("mana"));
        }

        [Fact]
        public void UnitHiredDuringTheSpeedSpellGetsAndLosesItsBoost()
        {
            Play.Level();
            // A worker hired while the speed spell runs moves at 6 like the others, and all four
            // drop back to 2 after the spell ends.
            Play.Do("click speed_altar", "wait 6", "button worker_button", "wait 4.5");
            var workers = CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER);
            Assert.Equal(4, workers.Count);
            Assert.All(workers, w => Assert.Equal(6f, w.speed));
            Play.Do("wait 10");
            Assert.All(workers, w => Assert.Equal(2f, w.speed));
        }

        [Fact]
        public void WalkerTurnsBackWhenTheWaypointAheadBecomesBlocked()
        {
            Play.Level();
            CUniversalObject lake = Play.Get<CUniversalObject>("lake");
            lake.GoToNextStage();
            Play.Do("wait 63.5");
            // The walker checked is the visible enemy of enemies_base[1]. After the lake changes
            // stage again ahead of it, it must not go past x = 8.
            CEnemy witch = CEnemyController.Instance.enemies_base[1].enemies.Find(e => e.isVisible());
            Assert.InRange(witch.transform.position.x, 7.1f, 7.9f);
            lake.GoToNextStage();
            Play.Do("wait 1");
            Assert.InRange(witch.transform.position.x, 7.1f, 8f);
        }
    }
}
