/*
 * Spawns worker units from a prefab at the waypoint that matches the host object's place position,
 * and staggers them over time. add creates the first worker at once and schedules the rest through
 * CommonIncludes.doAfterSeconds. Each new worker starts inactive, plays a named animation and
 * joins after dance_timer. A mercenary-type prefab also refreshes the castle's mercenary price.
 */
using UnityEngine;

namespace game
{
    public class AddWorker : MonoBehaviour
    {
        [SerializeField]
        CWorker WorkerPrefrab;

        public string anim_name;
        public float dance_timer = 1f;
        public int worker_count = 1;

        public void add()
        {
            addNext();
            // add always calls addNext once, so a worker_count of 0 or 1 still spawns one worker;
            // with 3 workers and dance_timer 1, the extra workers arrive at 1.2 s and 2.4 s.
            for (int i = 1; i < worker_count; i++)
                StartCoroutine(CommonIncludes.doAfterSeconds(i * (dance_timer + 0.2f), () => { addNext(); }));
        }

        private void addNext()
        {
            if (gameObject.GetComponent<CUniversalObject>())
            {
                CWorker tmp_worker = Instantiate(WorkerPrefrab);
                int tmp_pos = gameObject.GetComponent<CUniversalObject>().place_pos;
                tmp_worker.setCurrentPosition(CWaypoins.Instance.getPoint(tmp_pos).position);
                tmp_worker.isInactive = true;
                StartCoroutine(CommonIncludes.doAfterSeconds(0.1f, () => { tmp_worker.SetWorkAnimation(anim_name); }));
                tmp_worker.addWorkerAfterTimer(dance_timer);
            }
            // This check runs even when no worker was spawned because the host has no
            // CUniversalObject.
            if (WorkerPrefrab.unit_type == E_PEOPLE_TYPE.E_MERCENARY)
            {
                CUniversalObject tmp = CLevelController.Instance.getUniObject("castle");
                if (tmp)
                    tmp.GetComponent<NeedStepByStep>().updateMercenaryPrice();
            }
        }

        public void setWorkerCount(int _new_count)
        {
            worker_count = _new_count;
        }

    }
}
