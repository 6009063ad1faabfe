/*
 * Breaks every tower after a five-second warning. The coroutine marks each tower with an animated
 * copy of this object's indicator child and raises the exclamation. After the wait it breaks each
 * marked tower's building, disables its Tower component and then destroys the markers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
	public class MagicFougas : MonoBehaviour
    {
        public void enableAltar()
        {
        	StartCoroutine(breakTowers());
        }

		private IEnumerator breakTowers()
		{
			List<GameObject>  markers = new List<GameObject> ();
			GameObject indicator = CommonIncludes.getChildGameObject(gameObject, "indicator");

			// The tower list is taken before the wait, so towers that appear during the five
			// seconds are not broken.
			List<CUniversalObject> towers = CLevelController.Instance.objects_list.FindAll(obj => obj.Name =="tower");
			foreach (CUniversalObject o in towers) 
			{
				GameObject ind = Instantiate (indicator);
				ind.GetComponentInChildren<Animator>().SetTrigger("enable");
				ind.transform.position = o.transform.position;
				markers.Add(ind);

			}

			gameObject.GetComponent<Exclamation>().activate(true);

			yield return new WaitForSeconds(5.0f);

			gameObject.GetComponent<Exclamation>().activate(false);
			foreach (CUniversalObject o in towers)
			{
				o.gameObject.GetComponent<UpgradeBuilding>().breakBuilding();
				o.gameObject.GetComponent<Tower>().enable(false);
			}

			foreach (GameObject o in markers)
			{
				Destroy(o);
			}
			markers.Clear();

			yield break;
		}
    }
}
