/*
 * Attaches WorkerShield to workers and keeps their shield state in step. Each frame it compares
 * the unit controller's worker count with the count seen at the last scan, and rescans when they
 * differ. The scan gives each non-mercenary worker without the script a WorkerShield set to the
 * current state. enableShields updates every worker that already has one.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace game
{
    /*
     * Объект управляющий щитами. 
     * По нажатию на превык shield скрипт навешивается на всех рабочихх и бойцов
     * В дальнейшем добавленные бойцы получают текущее состояния
     * */

    public class WorkerShieldController : MonoBehaviour
    {
        private int workers_with_shield_script;
        private bool shields_enabled; // текущее состояние щитов

        void Update()
        {
            if (workers_with_shield_script != CUnitController.Instance.getWorkers().Count)
                addShieldScript();
        }

        private void addShieldScript()
        {
            int index = 0;
            foreach (CWorker w in CUnitController.Instance.getWorkers())
            {
                if (w.gameObject.GetComponent<WorkerShield>() == null && w.unit_type != E_PEOPLE_TYPE.E_MERCENARY)
                {
                    w.gameObject.AddComponent<WorkerShield>();
                    w.gameObject.GetComponent<WorkerShield>().enableShield(shields_enabled);
                }

                // Every worker is counted, mercenaries and already-shielded ones included, so the
                // stored value equals the worker count. With 5 workers, a sixth one arriving makes
                // Update see 6 against 5 and rescan.
                index += 1;
            }

            workers_with_shield_script = index;
        }

        public void enableShields(bool b)
        {
            shields_enabled = b;

            foreach (CWorker w in CUnitController.Instance.getWorkers())
            {
                // Workers without the script, mercenaries among them, are skipped; new ones take
                // shields_enabled on the next scan.
                if (w.gameObject.GetComponent<WorkerShield>())
                    w.gameObject.GetComponent<WorkerShield>().enableShield(b);
            }
        }
    }
}
