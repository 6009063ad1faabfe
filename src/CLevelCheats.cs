/*
 * Debug keys for a level: number keys 1, 2, 3 and so on each add 50 of the matching sprite's
 * resource, and keypad Enter completes the level.
 */
using UnityEngine;
using game;

namespace game
{
	public class CLevelCheats : MonoBehaviour
	{
		public Sprite[] cheatsResources;

		private void Start ()
		{
			var isOn = GameController.isGamePlayCheats;
			// check is cheats menus on
			if (!isOn && CLevelsConfig.Instance)
			{
				Destroy (this);
			}			
		}

		private void Update ()
		{
			// resources cheats
			for (int i = 0; i < cheatsResources.Length; i++)
			{
				// KeyCode.Alpha1 + i maps array index 0 to the 1 key, index 1 to the 2 key, and so
				// on.
				if (Input.GetKeyUp (KeyCode.Alpha1 + i))
				{
					CLevelController.Instance.AddResource(new ResourceList (cheatsResources[i], 50));
				}
			}

			// win cheat
			if (Input.GetKeyUp (KeyCode.KeypadEnter)) {
				CLevelController.Instance.setLevelComplete ();
			}
		}
	}
}
