using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The level's people: the start workers, the hired ones and the hero, and the questions the
    /// level asks about them.
    /// </summary>
    public class CUnitController : MonoBehaviour
    {
        public static CUnitController Instance { get; private set; }

        public CWorker worker_prefab;
        /// <summary>
        /// Where income texts rise.
        /// </summary>
        public Vector3 income_position;
        /// <summary>
        /// The home waypoint.
        /// </summary>
        public int place_pos;
        public GameObject from_teleport;
        public GameObject to_teleport;
        public bool inc_work_speed;

        private List<CWorker> workers = new List<CWorker>();
        // What speedUp has added to every unit's run speed so far.
        private float speed_boost;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Creates the level's start workers at home.
        /// </summary>
        public void LevelStart()
        {
            for (int i = 0; i < CLevelConfig.Instance.start_worker_count; i++)
            {
                CWorker worker = Instantiate(worker_prefab);
                worker.setCurrentPosition(CWaypoins.Instance.getPoint(place_pos).position);
                workers.Add(worker);
            }
        }

        public void AddHero(CHero hero)
        {
            if (!workers.Contains(hero))
                workers.Add(hero);
        }

        /// <summary>
        /// A hired unit after its dance: it joins the level's people and goes home.
        /// </summary>
        public void AddWorker(CWorker worker)
        {
            workers.Add(worker);
            worker.speed += speed_boost;
            worker.setSpeed(worker.speed);
            worker.isInactive = false;
            worker.FreeMe();
            foreach (SuperMercenary super_mercenary in FindObjectsOfType<SuperMercenary>())
                super_mercenary.upgradeWarriorPower(worker);
        }

        public List<CWorker> getWorkers()
        {
            return new List<CWorker>(workers);
        }

        public List<CWorker> getAllWarkersByType(E_PEOPLE_TYPE type)
        {
            return workers.FindAll(w => w.unit_type == type);
        }

        public CWorker getWorkerByType(E_PEOPLE_TYPE type)
        {
            return workers.Find(w => w.unit_type == type);
        }

        /// <summary>
        /// A unit of that type in its free state that can reach the place, null if none.
        /// </summary>
        public CWorker getFreeUnit(E_PEOPLE_TYPE type, int place)
        {
            return workers.Find(w => w.unit_type == type && w.isFreeState() && canReach(w, place));
        }

        public bool UnitCanCome(int place, E_PEOPLE_TYPE type)
        {
            return workers.Exists(w => w.unit_type == type && canReach(w, place));
        }

        /// <summary>
        /// No blocker on the road from the unit to the place, but for one on the place itself.
        /// </summary>
        private bool canReach(CWorker worker, int place)
        {
            List<int> path = CWaypoins.Instance.getPath(worker.LastRoadPoint, place);
            int danger = CWaypoins.Instance.isRoadDangerIndex(path);
            return path.Count > 0 && (danger < 0 || danger == path.Count - 1);
        }

        public List<CWorker> getWorkersInZone(Bounds zone)
        {
            return workers.FindAll(w =>
            {
                // Only x and y count: the zone's depth is not the people's.
                Vector3 pos = w.transform.position;
                pos.z = zone.center.z;
                return w.isVisible() && zone.Contains(pos);
            });
        }

        public List<CWorker> getWorkersInZone(Collider2D zone)
        {
            return workers.FindAll(w => w.isVisible() && zone.OverlapPoint(w.transform.position));
        }

        /// <summary>
        /// Releases the worker from its object; it goes home.
        /// </summary>
        public void removeWorkerTarget(CUniversalObject target, CWorker worker)
        {
            worker.removeTarget(target);
        }

        /// <summary>
        /// Releases every worker on the way to the object (its road is blocked); with working_too
        /// also those working at it.
        /// </summary>
        public void removeWorkerTarget(CUniversalObject target, bool working_too)
        {
            if (!target)
                return;
            foreach (CWorker worker in workers.FindAll(w => w.getTarget() == target))
            {
                if (working_too || !worker.getCurrentStateInfo().IsName("Work"))
                    worker.removeTarget(target);
            }
        }

        public void endLevelDance()
        {
            workers.ForEach(w => w.setDanceState());
        }

        /// <summary>
        /// Adds value to every unit's run speed (a negative value takes it away); a unit that
        /// joins later gets what was added.
        /// </summary>
        public void speedUp(float value)
        {
            speed_boost += value;
            foreach (CWorker w in workers)
            {
                w.speed += value;
                w.setSpeed(w.speed);
            }
        }
    }
}
