/*
 * Shows or hides a shield child on a worker and swaps the body's shader to match. shield_enabled
 * holds the state. Start looks up the shield, the body renderer and both shaders and applies the
 * state; enableShield changes and applies it; updateShield reapplies it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /*
     * На бойцов вешается этот скрипт, по нажатию кнопки shield вновь созданные бойцы начинают иметь скрипт
     * если выключить → все бойцы получают выключеное состояние
     * */
	public class WorkerShield : MonoBehaviour 
	{
        public bool shield_enabled;

        private GameObject shield;
        private SkinnedMeshRenderer rend;

        private Shader shader_shield;
        private Shader shader_normal;

		void Start () 
        {
            shield = CommonIncludes.getChildGameObject(gameObject, "shield");

            GameObject body = CommonIncludes.getChildGameObject(gameObject, "body");
            if (body)
                rend = body.GetComponent<SkinnedMeshRenderer>();

            shader_shield = Shader.Find("Standard");
            shader_normal = Shader.Find("Custom/Outlined");

            if (shield)
            {
                // A controller that calls enableShield right after AddComponent does so before
                // Start runs, while shield and rend are still null, so only the flag is stored and
                // this line applies it.
                shield.SetActive(shield_enabled);

                if (rend)
                    rend.material.shader = shield_enabled ? shader_shield : shader_normal;
            }

            
		}

        public void enableShield(bool b)
        {
            shield_enabled = b;

            if (shield)
                shield.SetActive(b);

            if (rend)
                rend.material.shader = shield_enabled ? shader_shield : shader_normal;
        }

        public void updateShield()
        {
            if (shield)
                shield.SetActive(shield_enabled);

            if (rend)
                rend.material.shader = shield_enabled ? shader_shield : shader_normal;
        }
	}
}
