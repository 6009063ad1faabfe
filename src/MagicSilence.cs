/*
 * Silences every altar while enabled: the altars' colliders and their own indicators are switched
 * off, and animated markers are shown over them. Disabling restores them. Markers are made on the
 * first call that finds altars and are afterwards only shown or hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace game
{
    public class MagicSilence : MonoBehaviour
    {
        private List<GameObject> markers = new List<GameObject>();

        public void enableAltar(bool b)
        {
            List<CUniversalObject> altars = CLevelController.Instance.objects_list.FindAll(obj => obj.Name.Contains("_altar"));

            // Markers are placed at the altars found on that first call. Altars that appear later
            // get no marker, though their collider and indicator are still switched.
            if (markers.Count == 0)
            {
                GameObject indicator = CommonIncludes.getChildGameObject(gameObject, "indicator");

                foreach (CUniversalObject o in altars)
                {
                    GameObject ind = Instantiate(indicator);
                    ind.GetComponentInChildren<Animator>().SetTrigger("enable");
                    ind.transform.position = o.transform.position;
                    markers.Add(ind);
                }
            }

            markers.ForEach(m => m.SetActive(b));
            altars.ForEach(a => a.gameObject.GetComponent<Collider2D>().enabled = !b);
            altars.ForEach(a => CommonIncludes.getChildGameObject(a.gameObject, "indicator").SetActive(!b)); ;

            gameObject.GetComponent<Exclamation>().activate(b);
        }
    }
}
