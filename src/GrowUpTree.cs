/*
 * Regrows every tree whose current stage is named inactive: it finishes the tree's work and plays
 * the grow animation on its main_image. Trees in any other stage are left as they are.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class GrowUpTree : MonoBehaviour
    {
        public void grow()
        {
            foreach (CUniversalObject obj in CLevelController.Instance.objects_list)
            {
                if (obj.Name == "tree")
                {
                    if (obj.config.getCurrentStage().StageName == "inactive")
                    {
                        obj.finishWorking(null);
                        CommonIncludes.getChildGameObject(obj.gameObject,"main_image").GetComponent<Animator>().Play("grow");
                    }
                }
            }
        }
    }
}
