using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// Toggles every lake between its frozen and normal stage, and stops the lake from being
    /// pressed when no worker can reach it.
    /// </summary>
    public class FrozenLake : MonoBehaviour
    {
        private ResourceList default_need;
        private CUniversalObject uni_object;

        void Start()
        {
            uni_object = gameObject.GetComponent<CUniversalObject>();
            // The original need list is stored once so Update can put it back after an empty list stood in.
            default_need = uni_object.config.getStageByName("press_stage").Need.Resources;
        }

        public void enableAltar(bool b)
        {
            foreach (CUniversalObject obj in CLevelController.Instance.objects_list)
            {
                if (obj.Name == "lake")
                {
                    SpriteRenderer main_image = CommonIncludes.getChildGameObject(obj.gameObject, "main_image").GetComponent<SpriteRenderer>();
                    // Each call advances the stage whatever b is, so the altar relies on calls
                    // alternating on and off.
                    obj.GoToNextStage();

					if (b)
						StartCoroutine(CommonIncludes.universalTimeLerp(0.0f,1.0f,1.0f,delegate(float v){ main_image.color = new Color(1.0f,1.0f,1.0f,v); }));
					else
                   		StartCoroutine(CommonIncludes.universalTimeLerp(1.0f,0.0f,1.0f,delegate(float v){ main_image.color = new Color(1.0f,1.0f,1.0f,v); }));
                }
            }

            //оживляем рабочих
            if (!b)
            {
                print("FROZENLAKE: " + CUnitController.Instance.getWorkers().Count);
                foreach (CWorker _w in CUnitController.Instance.getWorkers())
                {
                    // After the thaw, workers look for colliders again so the lake path counts
                    // once more.
                    _w.searchColliders();
                }
                    
            }
                
        }

        void Update()
        {
            //здесь надо запретить нажимать на замершее озеро
            List<CWorker> workers = CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER);
            workers.RemoveAll(w => w.hasProblemOnRoad()); // вычистить плохих работяг со своего пути

            // With no usable worker an empty list stands in for the need; otherwise default_need is back.
            if (workers.Count == 0)
                uni_object.config.getStageByName("press_stage").Need.Resources = new ResourceList();
            else
                uni_object.config.getStageByName("press_stage").Need.Resources = default_need;
        }

    }
}
