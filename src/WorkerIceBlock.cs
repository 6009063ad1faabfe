using UnityEngine;

namespace game
{
    /// <summary>
    /// On a captive worker: an ice block over it, an object that a worker can be sent to break.
    /// When the block is cleared the worker is freed and this component goes.
    /// </summary>
    public class WorkerIceBlock : MonoBehaviour
    {
        private CUniversalObject block;

        /// <summary>
        /// The block stands on the worker's waypoint, drawn 0.15 in front of the worker, and
        /// starts like the level's objects.
        /// </summary>
        public void createIceBlockObject(CUniversalObject prefab)
        {
            block = Instantiate(prefab);
            Vector3 pos = transform.position;
            block.transform.position = new Vector3(pos.x, pos.y, pos.z - 0.15f);
            block.place_pos = GetComponent<CWorker>().LastRoadPoint;
            block.LevelStart();
        }

        /// <summary>
        /// Cleared: the block is gone, or has no stage left, or is "inactive".
        /// </summary>
        void Update()
        {
            Stage stage = block ? block.config.getCurrentStage() : null;
            if (stage != null && stage.StageName != "inactive")
                return;
            if (block)
                Destroy(block.gameObject);
            GetComponent<CWorker>().liberateMe();
            Destroy(this);
        }
    }
}
