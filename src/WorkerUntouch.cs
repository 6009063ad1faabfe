/*
 * Makes a worker untouchable or normal. enableUntouch recolors every material of the body and
 * head_shape renderers and toggles the worker's invisible_particle effect. The material list is
 * built lazily on the first call and rebuilt by updateUntouch, which then reapplies the current
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
    /*
     * Скрипт прикрепляемый к рабочим
     * */

	public class WorkerUntouch : MonoBehaviour 
	{
        public bool untouch_enabled;

        private List<Material> all_materials;
		private Color invisible_color = CommonIncludes.ConvertColor(255,255,255,100);
		private Color normal_color = CommonIncludes.ConvertColor(255,255,255,255);

		public void enableUntouch(bool b)
		{
            // Built only once here; renderers replaced later are only picked up through
            // updateUntouch.
            if (all_materials == null)
                createMaterials();

			untouch_enabled = b;
			Color _color = b ? invisible_color : normal_color;

			all_materials.ForEach(mat => mat.color = _color);
            gameObject.GetComponent<CWorker>().setEffectByName("invisible_particle", b);
		}

        private void createMaterials()
        {
            all_materials = new List<Material>();

            GameObject body = CommonIncludes.getChildGameObject(gameObject, "body");
            if (body)
            {
                // Renderer.materials returns this renderer's own material instances, so recoloring
                // affects only this worker.
                Material[] materials = body.GetComponent<SkinnedMeshRenderer>().materials;
                all_materials.AddRange(materials);
                // The normal color is the body's first material color, not pure white; while
                // untouchable that color is the transparent one, so the one taken before stays.
                if (!untouch_enabled)
                    normal_color = materials[0].color;
            }

            GameObject head = CommonIncludes.getChildGameObject(gameObject, "head_shape");
            if (head)
            {
                Material[] materials = head.GetComponent<SkinnedMeshRenderer>().materials;
                all_materials.AddRange(materials);
            }
        }

        public void updateUntouch()
        {
            // The list is rebuilt from the current renderers before the stored state is reapplied
            // to them.
            createMaterials();
            enableUntouch(untouch_enabled);
        }
	}
}
