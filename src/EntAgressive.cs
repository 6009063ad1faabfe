/*
 * Makes an object scare workers who are heading to or chopping trees inside its radar collider,
 * and plays a two-second aggro animation with a sound. Each frame it asks the unit controller for
 * workers in the radar, skips untouchable ones and calls ScareMe on the rest that qualify.
 * Hovering the mouse over the object shows the radar image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
	public class EntAgressive : MonoBehaviour 
	{
        public Collider2D radar;
		public SpriteRenderer radar_image;
        public AudioClip ent_sound;
		
		private Animator anim;
        private CUniversalObject uni_object;
        private bool aggro_anim_anabled;

		void Start () 
		{
			anim = CommonIncludes.getChildGameObject(gameObject,"main_image").GetComponent<Animator>();

            radar.transform.position = new Vector3(radar.transform.position.x, radar.transform.position.y, 200); //hack
			// The radar image starts hidden and is only shown while the mouse is over the object.
			radar_image.enabled = false;

            uni_object = gameObject.GetComponent<CUniversalObject>();
		}

		void Update () 
        {
            scaryWoodcutters();
		}

        void OnMouseEnter()
        {
			radar_image.enabled = true;
        }

        void OnMouseExit()
        {
			radar_image.enabled = false;
        }

        // обижать рабочих
        private void scaryWoodcutters()
        {
            List<CWorker> all_inZone = CUnitController.Instance.getWorkersInZone(radar);
            // Workers with an enabled WorkerUntouch are dropped; workers without that component
            // stay in the list.
            all_inZone.RemoveAll(item => item.GetComponent<WorkerUntouch>() ? item.GetComponent<WorkerUntouch>().untouch_enabled : false);

            foreach (CWorker _w in all_inZone)
            {
                if (_w.getCurrentStateInfo().IsName("RunTo") || _w.getCurrentStateInfo().IsName("Work"))
                    if (_w.getTarget() && _w.getTarget().Name == "tree")
                    {
                        // This starts once per matching worker. The coroutine runs at once up to
                        // its first wait, so after the first start sets aggro_anim_anabled the
                        // other starts in the same pass exit immediately, and the sound plays once
                        // per two-second window.
                        StartCoroutine(aggroAnim());
                        _w.GetComponent<CWorker>().ScareMe(null);
                    }
            }
        }

        private IEnumerator aggroAnim()
        {
            if (aggro_anim_anabled)
                yield break;

            uni_object.StartSound(ent_sound);

            aggro_anim_anabled = true;
            anim.Play("active");

            yield return new WaitForSeconds(2.0f);

            anim.Play("stop");
            aggro_anim_anabled = false;
        }
	}
}
