/*
 * Turns a fire object into a hazard. While its collider is enabled it scares every worker inside
 * it and fills a timer slider. After 30 seconds of enabled time it finishes the object's work if
 * the current stage is named active. When the object has no current stage, the component disables
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
	public class FireAgressive : MonoBehaviour 
	{
		private CUniversalObject uni_object;
		private Collider2D radar;
		private float elapsed_time;
		private GameObject fire_timing;

		private float max_time = 30.0f;
		
		void Start () 
		{
			uni_object  = gameObject.GetComponent<CUniversalObject>();
			// Destroy takes effect at the end of the frame, so the component is also disabled: its
			// Update doesn't run this frame.
			if (uni_object == null) 
			{
				Destroy (this);
				enabled = false;
				return;
			}

			radar = gameObject.GetComponent<Collider2D>();

			fire_timing = CommonIncludes.getChildGameObject (gameObject,"fire_timing");
		}
		
		void Update () 
		{
			if (uni_object.config.getCurrentStage() != null)
			{
				if (radar.enabled)
				{
					List<CWorker> inZone = CUnitController.Instance.getWorkersInZone(radar);
					inZone.ForEach(_w => _w.GetComponent<CWorker>().ScareMe(null));
				}

				if (fire_timing)
				{
					if (radar.enabled)
                    	elapsed_time += Time.deltaTime;
					
					// The slider shows the used fraction of max_time: after 15 enabled seconds it
					// reads 0.5.
					fire_timing.GetComponent<Slider>().value = elapsed_time/max_time;
					
					if (elapsed_time >= max_time)
					{
						// The reset happens whatever the stage, so the timer restarts even when
						// the stage is not active.
						elapsed_time = 0.0f;

						if (uni_object.config.getCurrentStage().StageName == "active")
						{
							uni_object.finishWorking(null);
						}
					}
				}
			} else
				enabled = false;
		}
	}
}
