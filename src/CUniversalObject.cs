using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    [Serializable]
    public class StageResources
    {
        public ResourceList Resources = new ResourceList();
    }

    [Serializable]
    public class ObjectConfig
    {
        public List<Stage> stages = new List<Stage>();
        public int current_stage;

        /// <summary>
        /// Null when the object has no stage at that index (an object without stages).
        /// </summary>
        public Stage getCurrentStage()
        {
            if (current_stage < 0 || current_stage >= stages.Count)
                return null;
            return stages[current_stage];
        }

        public Stage getStageByName(string name)
        {
            return stages.Find(s => s.StageName == name);
        }

        /// <summary>
        /// Only moves the index: no stage events, and the owner's NextStage stays as it was.
        /// </summary>
        public void setStageByName(string name)
        {
            current_stage = stages.FindIndex(s => s.StageName == name);
        }
    }

    /// <summary>
    /// A clickable object on the road map (field, tree, mine, building, altar, road blocker) that
    /// passes through the named stages of its config.
    /// </summary>
    public class CUniversalObject : MonoBehaviour
    {
        public string Name;
        // The waypoint where workers come to work it.
        public int place_pos;
        public bool road_blocker;
        // The working-layer animation a worker plays here.
        public string work_animation = "work";
        public ObjectConfig config;
        // The stage GoToNextStage goes to; set from Stage.next_stage when a stage is entered.
        public int NextStage;

        public int finished_stage_count { get; private set; }
        public bool is_working_now { get; private set; }
        public float current_work_time { get; private set; }

        private int orders;
        private List<CWorker> coming = new List<CWorker>();
        private List<CWorker> working = new List<CWorker>();
        private GameObject reachable_mark;
        private GameObject v_marker;
        private AudioSource audio_source;

        /// <summary>
        /// Enters the start stage without the level callbacks: CLevelController.addAllObjects
        /// calls it before the objectives are set up (WorkerIceBlock for a new block).
        /// </summary>
        public void LevelStart()
        {
            reachable_mark = CommonIncludes.getChildGameObject(gameObject, "reachable_mark");
            v_marker = CommonIncludes.getChildGameObject(gameObject, "v_marker");
            Stage stage = config.getCurrentStage();
            if (stage == null)
                return;
            NextStage = stage.next_stage;
            stage.on_stage_start.Invoke();
            if (stage.mode == Stage.Mode.AUTO)
                startTimer();
        }

        void Update()
        {
            // A worker that lost this target (scared, stopped on the road, sent home) drops its
            // order, and the work it was doing stops.
            coming.RemoveAll(w => !w || w.getTarget() != this);
            if (working.RemoveAll(w => !w || w.getTarget() != this) > 0 && working.Count == 0)
                is_working_now = false;

            Stage stage = config.getCurrentStage();
            // Orders are served one after another, whenever the stage wants a worker.
            if (orders > 0 && coming.Count == 0 && working.Count == 0 && stage != null && stage.mode == Stage.Mode.WORKER)
            {
                CWorker worker = CUnitController.Instance.getFreeUnit(stage.worker_type, place_pos);
                if (worker)
                {
                    orders--;
                    coming.Add(worker);
                    worker.addTarget(this, Vector3.zero);
                }
            }

            if (v_marker)
                v_marker.SetActive(getVMarkerState() > 0);

            if (is_working_now)
            {
                // The images start stepping on the frame the work clock first counts.
                if (current_work_time == 0)
                    foreach (CImageHolder holder in GetComponentsInChildren<CImageHolder>())
                        holder.uniObjectUpdate();
                current_work_time += Time.deltaTime * workSpeed();
                if (current_work_time >= stage.WorkTime)
                    finishWorking(getFirstWorker());
            }
        }

        /// <summary>
        /// Workers work twice as fast while CUnitController.inc_work_speed is set; stages that
        /// run on their own timer keep their pace.
        /// </summary>
        private float workSpeed()
        {
            return working.Count > 0 && CUnitController.Instance.inc_work_speed ? 2f : 1f;
        }

        public void OnMouseUp()
        {
            if (CLevelController.Instance.block_object_click || CLevelController.Instance.isUIPanelVisible())
                return;
            orderWork();
        }

        /// <summary>
        /// Pays the current stage's need, then orders a worker (WORKER) or starts the stage's
        /// own timer (CLICK). Nothing happens when the need can't be paid.
        /// </summary>
        public void orderWork()
        {
            Stage stage = config.getCurrentStage();
            if (stage == null || stage.mode == Stage.Mode.AUTO || stage.mode == Stage.Mode.NONE)
                return;
            if (stage.mode == Stage.Mode.CLICK && is_working_now)
                return;
            // Each order waiting here goes to a stage further on: none is taken once that would
            // be a stage that takes no work.
            Stage ahead = stage;
            for (int i = orders + coming.Count + working.Count; i > 0 && ahead.mode != Stage.Mode.NONE; i--)
                ahead = config.stages[ahead.next_stage];
            if (ahead.mode == Stage.Mode.NONE)
                return;
            if (stage.step_by_step)
            {
                if (GetComponent<NeedStepByStep>().getNextStep(1, 1) < 1f)
                    return;
            }
            else if (!CLevelController.Instance.EnoughAndConsiderPrice(stage.Need.Resources))
                return;

            if (stage.mode == Stage.Mode.CLICK)
                startTimer();
            else
                orders++;
        }

        void OnMouseEnter()
        {
            Stage stage = config.getCurrentStage();
            if (stage == null)
                return;
            ResourceList need = stage.Need.Resources;
            BubbleInfo info = new BubbleInfo(Name, transform.position, need, stage.Incom.Resources);
            CLevelController.Instance.Bubble.ShowBubble(info, 0.25f, !CLevelController.Instance.EnoughResources(need));
        }

        void OnMouseExit()
        {
            CLevelController.Instance.Bubble.hideBubble();
        }

        /// <summary>
        /// Clicks ordered and not yet served: orders waiting for a free worker plus the worker
        /// on its way.
        /// </summary>
        public int getVMarkerState()
        {
            return orders + coming.Count;
        }

        /// <summary>
        /// Called by the worker when it arrives. A worker that finds the stage no longer wants
        /// it goes home.
        /// </summary>
        public void startWorking(CWorker worker)
        {
            coming.Remove(worker);
            Stage stage = config.getCurrentStage();
            if (stage == null || stage.mode != Stage.Mode.WORKER || is_working_now)
            {
                worker.removeTarget(this);
                return;
            }
            working.Add(worker);
            worker.setEffectByName("timing", true);
            worker.SetWorkAnimation(work_animation, stage.WorkTime / workSpeed());
            startTimer();
        }

        /// <summary>
        /// Ends the current stage: the worker (if any) goes home with the stage's income, then
        /// the object goes to its next stage.
        /// </summary>
        public void finishWorking(CWorker worker)
        {
            if (worker)
            {
                working.Remove(worker);
                worker.StopWorking(this);
            }
            finished_stage_count++;
            GoToNextStage();
        }

        public CWorker getFirstWorker()
        {
            return working.Count > 0 ? working[0] : null;
        }

        public int getPlacePos()
        {
            return place_pos;
        }

        /// <summary>
        /// Takes time off the WorkTime of the named stage, or of every stage when none is named;
        /// a negative time makes them longer.
        /// </summary>
        public void reduceWorkTime(float time, string stage = null)
        {
            foreach (Stage s in config.stages)
            {
                if (stage == null || s.StageName == stage)
                    s.WorkTime -= time;
            }
        }

        /// <summary>
        /// Ends the current stage and enters NextStage: stage events, a constructed building, the
        /// objectives and the road danger follow.
        /// </summary>
        public void GoToNextStage()
        {
            int index = NextStage;
            bool was_blocking = isBlockingRoad();
            int old_index = config.current_stage;
            config.getCurrentStage().on_stage_end.Invoke();

            config.current_stage = index;
            Stage stage = config.getCurrentStage();
            NextStage = stage.next_stage;
            // Someone else moved the stage on (a wrecked tree, a broken building): whoever still
            // works here goes home.
            working.ForEach(w => w.removeTarget(this));
            working.Clear();
            is_working_now = false;
            current_work_time = 0;
            if (stage.built && index != old_index)
            {
                CLevelController.Instance.addConstructedBuilding();
                if (GetComponent<UpgradeBuilding>())
                    GetComponent<UpgradeBuilding>().Upgrade++;
            }
            stage.on_stage_start.Invoke();
            if (stage.mode == Stage.Mode.AUTO)
                startTimer();

            CLevelController.Instance.changeStage(this);
            if (was_blocking != isBlockingRoad())
                CLevelController.Instance.ChangeDanger(place_pos);
        }

        private void startTimer()
        {
            is_working_now = true;
            current_work_time = 0;
        }

        /// <summary>
        /// Drops the orders not yet served and sends the workers coming or working here home.
        /// </summary>
        public void resetAllWorkers()
        {
            orders = 0;
            coming.ForEach(w => w.removeTarget(this));
            working.ForEach(w => w.removeTarget(this));
        }

        public bool isBlockingRoad()
        {
            Stage stage = config.getCurrentStage();
            return road_blocker && stage != null && stage.StageName != "inactive";
        }

        public void SetReachableMarkActiv(bool b)
        {
            if (reachable_mark)
                reachable_mark.SetActive(b);
        }

        public void StartSound(AudioClip clip)
        {
            if (!audio_source)
                audio_source = gameObject.AddComponent<AudioSource>();
            CSoundManager.StartSound(this, audio_source, clip);
        }
    }
}
