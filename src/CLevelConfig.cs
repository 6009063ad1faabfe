/*
 * Holds per-level settings set in the inspector: day and night lengths, upgrade counts, starting
 * workers and resources, objectives, music, dialog and the next cartoon. It exposes them through a
 * singleton that the most recently enabled instance overwrites.
 */
using System.Collections.Generic;
using UnityEngine;
using game;

namespace game
{
	public class CLevelConfig : MonoBehaviour
	{
		#region singleton
		public static CLevelConfig Instance {get; private set;}

		/// <summary>
		/// Reads the gold time for the current level from the shared levels config. When that
		/// config is absent it falls back to 550 seconds, that is 9 × 60 + 10.
		/// </summary>
		public float Gold_time {
			get {
				if (!CLevelsConfig.Instance)
				{
					return 9*60+10;//default value
				}
			 	return CLevelsConfig.Instance.getGoldTime (GameController.Current_level_number);
			}
		}
		private void OnEnable ()
		{
			Instance = this;
		}
		#endregion
		#region LevelConfigInitials
		[Header ("Day/Night")]
		public float day_time;
		public float night_time;

		[Header ("Upgrade")]
		public int food_upgrade_count;
		public int wood_upgrade_count;
		public int gold_upgrade_count;
		public int mana_upgrade_count;
		public int house_upgrade_count;
		public int barrack_upgrade_count;
		public int tower_upgrade_count;

		[Header ("Level Timing")]
		private float gold_time = 180f;

		[Header ("Worker count")]
		public int start_worker_count = 2;

		[Header ("Resource")]
		public ResourceList start_resorce;

		[Header ("Objectives")]
		public List<CObective> objectives;

		[Header ("MUSIC")]
		public LEVEL_MUSIC_TYPE music;

		[Header ("Dialog")]
		public Sprite[] DialogSprites;

		public List<string> dialog_names;
		public string dialog_left_name;
		public string dialog_right_name;
		public string dialog_key;

		public string end_dialog_key;
		#endregion
		#region CARTOON
		[Header ("CARTOON")]
		public string next_cartoon = string.Empty;
		/// <summary>
		/// Read together with dialog_left_name and dialog_right_name to choose which side speaks
		/// first.
		/// </summary>
		public bool dialog_left_first = true;
		#endregion

		[Header ("Other")]
		public float firework_timer = 3f;
	}
}
