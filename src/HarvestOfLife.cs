/*
 * Puts visible workers in ice blocks and shows this object's exclamation for three seconds.
 */
using UnityEngine;

namespace game
{
    public class HarvestOfLife : MonoBehaviour
    {
        public CUniversalObject iceblock_prefab;

        public void enableAltar()
        {
            foreach (CWorker _w in CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER))
            {
                // These checks short-circuit. takeCaptiveMe is only called for visible workers who
                // are not already iced, and the ice block is added only when it returns true.
                if (_w.GetComponent<WorkerIceBlock>() == null)
                    if (_w.isVisible())
                        if (_w.takeCaptiveMe()) // помогает обойти для врагов условие: tagret.unit_type != me.unit_type
                            _w.gameObject.AddComponent<WorkerIceBlock>().createIceBlockObject(iceblock_prefab);
            }

            gameObject.GetComponent<Exclamation>().activate(true);
            StartCoroutine(CommonIncludes.doAfterSeconds(3.0f, () => {
                    	gameObject.GetComponent<Exclamation>().activate(false);
           	}));

        }
    }
}
