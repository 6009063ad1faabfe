/*
 * Attaches WorkerUntouch to every worker, mercenaries included, and keeps their untouchable state
 * in step. Update rescans whenever the worker count differs from the last scan, and new scripts
 * get the current state. enableUntouch applies a new state to all workers that already have the
 * script.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace game
{
    public class WorkerUntouchController : MonoBehaviour
    {
        private int workers_with_untouch_script;
        private bool untouch_enabled;

        void Update()
        {
            if (workers_with_untouch_script != CUnitController.Instance.getWorkers().Count )
                addUntouchScript();
        }

        private void addUntouchScript()
        {
            int index = 0;
            foreach (CWorker w in CUnitController.Instance.getWorkers())
            {
                if (w.gameObject.GetComponent<WorkerUntouch>() == null)
                {
                    w.gameObject.AddComponent<WorkerUntouch>();
                    w.gameObject.GetComponent<WorkerUntouch>().enableUntouch(untouch_enabled);
                }

                // Every worker is counted, so the stored value is the worker count at this scan.
                index += 1;
            }

            workers_with_untouch_script = index;
        }

        public void enableUntouch(bool b)
        {
            untouch_enabled = b;

            foreach (CWorker w in CUnitController.Instance.getWorkers())
            {
                // Workers without the script are skipped here; they receive untouch_enabled when
                // the next scan gives them the script.
                if (w.gameObject.GetComponent<WorkerUntouch>())
                    w.gameObject.GetComponent<WorkerUntouch>().enableUntouch(b);
            }
        }
    }
}
