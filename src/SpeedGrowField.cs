/*
 * Speeds up food fields while enabled by cutting each field's work time by delta_time and showing
 * its leafs child. Disabling passes the negative value, so with delta_time 8 an enable followed by
 * a disable nets zero change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class SpeedGrowField : MonoBehaviour
    {
   		public int delta_time = 8;

        public void enableAltar(bool b)
        {
            foreach (CUniversalObject obj in CLevelController.Instance.objects_list)
            {
                if (obj.Name == "food_field")
                {
                    if (b)
                        obj.reduceWorkTime(delta_time);
                    else
                        obj.reduceWorkTime(-delta_time);

                    CommonIncludes.getChildGameObject(obj.gameObject, "leafs").SetActive(b);
                }
            }
        }

    }
}
