using System;
using UnityEngine.Events;

namespace game
{
    /// <summary>
    /// One named stage of a CUniversalObject: what it needs and gives, how long it lasts, how it
    /// runs and which stage follows it.
    /// </summary>
    [Serializable]
    public class Stage
    {
        /// <summary>
        /// WORKER: a click pays Need and a worker of worker_type comes and works WorkTime.
        /// CLICK: a click pays Need and the stage runs WorkTime on its own timer.
        /// AUTO: the stage runs WorkTime on its own timer as soon as it is entered.
        /// NONE: clicks do nothing; only other scripts move the object on.
        /// </summary>
        public enum Mode { WORKER, CLICK, AUTO, NONE }

        public string StageName;
        public float WorkTime;
        public StageResources Need = new StageResources();
        public StageResources Incom = new StageResources();
        public Mode mode;
        public E_PEOPLE_TYPE worker_type;
        // Index in ObjectConfig.stages of the stage that follows this one.
        public int next_stage;
        // A click pays one step of the object's NeedStepByStep instead of Need; the stage goes
        // on only once the whole need is paid.
        public bool step_by_step;
        // The building stands in this stage: entering it from another stage counts a
        // constructed building and raises UpgradeBuilding.Upgrade.
        public bool built;
        public UnityEvent on_stage_start = new UnityEvent();
        public UnityEvent on_stage_end = new UnityEvent();
    }
}
