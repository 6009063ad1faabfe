/*
 * Refills every object named gold_mine. Its stage is set to stage1 with NextStage 2, all children
 * of its main_image are hidden, and the gold5 sprite is shown while the gold_anim particle effect
 * plays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class GrowUpGold : MonoBehaviour
    {
        public void grow()
        {
            foreach (CUniversalObject obj in CLevelController.Instance.objects_list)
            {
                if (obj.Name == "gold_mine")
                {
                    obj.config.setStageByName("stage1");
                    obj.NextStage = 2;

                    // transform.Find only searches direct children, so main_image must be an
                    // immediate child of the mine.
                    CommonIncludes.setAllChildVisible(obj.gameObject.transform.Find("main_image").gameObject, false);

                    CommonIncludes.getChildGameObject(obj.gameObject,"gold5").GetComponent<SpriteRenderer>().enabled = true;
                    CommonIncludes.getChildGameObject(obj.gameObject, "gold_anim").GetComponent<ParticleSystem>().Play();
                }
            }
        }
    }
}
