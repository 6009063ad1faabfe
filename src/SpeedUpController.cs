/*
 * Sets the unit controller's work-speed flag at once. After 0.1 seconds it applies speedUp with
 * plus or minus speed_up_value, so paired calls cancel out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class SpeedUpController : MonoBehaviour
    {
        public float speed_up_value = 4.0f;

        public void enableAltar(bool b)
        {
            CUnitController.Instance.inc_work_speed = b;

			StartCoroutine(CommonIncludes.doAfterSeconds(0.1f, () => {
	            if (b)
	                CUnitController.Instance.speedUp (speed_up_value);
	            else
	                CUnitController.Instance.speedUp (-speed_up_value);
			}));
						
        }
    }
}
