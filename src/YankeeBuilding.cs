using UnityEngine;

namespace game
{
    /// <summary>
    /// A production building: while it stands and nobody works it, every work_timer seconds it
    /// orders the work of its current stage, as a click would.
    /// </summary>
    public class YankeeBuilding : MonoBehaviour
    {
        public float work_timer = 10f;

        private CUniversalObject uni_object;
        private float timer;

        void Start()
        {
            uni_object = GetComponent<CUniversalObject>();
        }

        void Update()
        {
            Stage stage = uni_object.config.getCurrentStage();
            if (stage == null || !stage.built || uni_object.is_working_now || uni_object.getVMarkerState() > 0)
                return;
            timer += Time.deltaTime;
            if (timer >= work_timer)
            {
                timer = 0;
                uni_object.orderWork();
            }
        }

        public void resetAllWorkers()
        {
            uni_object.resetAllWorkers();
        }
    }
}
