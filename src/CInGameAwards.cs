/*
 * Tracks award progress during a level and merges it into the player profile when the level ends.
 * OnEnable builds a fresh list of SingleAward counters that start from nothing. During play, and
 * again inside saveResults, addProgress adds amounts to those counters by award name. saveResults
 * then writes the counters to profile properties. It first checks the medal for the current level
 * against the medal the profile already holds for it. It also updates a streak counter stored
 * under award25_. Level-specific one-off awards are set from the current level number alone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
	public class CInGameAwards : MonoBehaviour
	{
		public static CInGameAwards Instance {get; private set;}
		/// <summary>
		/// Runs each time the component is enabled. It sets the singleton and rebuilds every
		/// counter, so any progress collected before that point is dropped.
		/// </summary>
		private void OnEnable ()
		{
			Instance = this;
			level_awards = new Dictionary<string, int> ();
			awards = new List<SingleAward> ();
			awards.Add(new SingleAward ("all_gold_levels", "award1_"));
			awards.Add (new SingleAward ("all_levels", "award2_"));
			awards.Add (new SingleAward ("skeleton", "award3_"));
		 	awards.Add (new SingleAward ("succubus", "award4_"));
			awards.Add (new SingleAward ("witch", "award5_"));

			// The extra true marks an award as single-level: its profile value keeps the best
			// single result rather than a running total.
			awards.Add (new SingleAward ("level_gold", "award13_", true));
			awards.Add(new SingleAward ("level_food", "award14_", true));
			awards.Add (new SingleAward ("level_mana", "award15_", true));
			awards.Add(new SingleAward ("level_wood", "award16_", true));
			awards.Add (new SingleAward ("fire", "award17_"));

			awards.Add (new SingleAward ("all_silver_levels", "award24_"));

			awards.Add (new SingleAward ("level16_gold", "award29_", true));

			awards.Add(new SingleAward("green_boss", "award26_"));
			awards.Add (new SingleAward ("red_boss", "award27_"));
			awards.Add (new SingleAward ("gold_boss", "award28_"));
			awards.Add(new SingleAward ("captive_trap", "award22_"));
			awards.Add (new SingleAward ("captive_succubus", "award23_"));

		}

		/// <summary>
		/// Needs CLevelTiming, CLevelController and GameController to describe the level that just
		/// finished. The profile properties are read and written directly, in the order shown.
		/// </summary>
		public void saveResults (CLevelResult level_results)
		{
			// Without a profile, nothing is recorded: no counters are written and
			// last_competed_level is not updated.
			if (!CProfileManager.isExist())
			{
				return;
			}
			addLevelAward ();

			int current_level_number = GameController.Current_level_number;

			// The new medal is compared with the one already stored for this level, so each tier
			// counts only once per level. For example, a stored medal of 2 and a new medal of 3
			// adds 1 to all_gold_levels only. Silver needs a stored value below 2, and all_levels
			// needs a stored value of 0 or less.
			if (CLevelTiming.Instance.medal == 3 && CProfileManager.getProperty ("level" + current_level_number + "_medal") < 3)
			{
				addProgress ("all_gold_levels", 1);
			}
			if (CLevelTiming.Instance.medal >= 2 && CProfileManager.getProperty ("level" + current_level_number + "_medal") < 2)
			{
				addProgress ("all_silver_levels", 1);
			}
			if (CLevelTiming.Instance.medal > 0 && CProfileManager.getProperty ("level" + current_level_number + "_medal") <= 0)
			{
				addProgress ("all_levels", 1);
			}
			// Adds this level's collected totals; an amount of 0 leaves the counter unchanged.
			addProgress ("level_food", CLevelController.Instance.all_level_resource.getValue ("food"));
			addProgress ("level_wood", CLevelController.Instance.all_level_resource.getValue ("wood"));
			addProgress ("level_gold", CLevelController.Instance.all_level_resource.getValue ("gold"));
			addProgress ("level_mana", CLevelController.Instance.all_level_resource.getValue ("mana"));
			addProgress ("fire", CLevelController.Instance.all_level_resource.getValue ("fire"));

			if (current_level_number == 16)
			{
				addProgress ("level16_gold", CLevelController.Instance.all_level_resource.getValue ("gold"));
			}




			// Profile keys come from each award's profile_name, not from the name used by
			// addProgress.
			foreach (var award in awards)
			{
				int current_award_value = CProfileManager.getProperty (award.profile_name);
				
				if (award.single_level)
				{
					// For single-level awards the profile keeps the maximum. A stored 300 and a
					// level total of 250 leaves 300.
					if (current_award_value < award.count)
					{
						CProfileManager.setProperty (award.profile_name, award.count);
					}
					continue;
				}
				// Cumulative awards add this level's count onto the stored total.
				CProfileManager.setProperty (award.profile_name, current_award_value + award.count);
				
			}

			// A streak counter that stops changing once it reaches 3.
			if (CProfileManager.getProperty ("award25_") < 3)
			{
				// The run counts as an improvement when it scores more points, beats the previous
				// best time, or when there is no previous best time (a value of 0).
				if (level_results.last_total_points < level_results.total_points 
				|| level_results.last_best_time > CLevelTiming.Instance.game_main_timer
				|| level_results.last_best_time == 0)
				{
					// An improvement on the same level as the previous completion extends the
					// streak. An improvement on a different level restarts it at 1.
					if (CProfileManager.getProperty("last_competed_level") == GameController.Current_level_number)
					{
						CProfileManager.setProperty (
							"award25_",
							CProfileManager.getProperty ("award25_") + 1);
					}
					else
					{
						CProfileManager.setProperty ("award25_", 1);
					}
				}
				else
				{
					// A run without an improvement resets the streak to 0.
					CProfileManager.setProperty ("award25_",
						0);
				}
			}
			// Written even when the streak is already at 3, so the next call compares against this
			// level.
			CProfileManager.setProperty ("last_competed_level",
			                             GameController.Current_level_number);
		}

		/// <summary>
		/// Marks a fixed award as earned for certain level numbers. For example, level 10 sets
		/// award11_ to 1; levels not listed set nothing.
		/// </summary>
		private void addLevelAward ()
		{
			switch (GameController.Current_level_number)
			{
			case 41:
				{
					CProfileManager.setProperty ("award6_", 1);
					break;
				}
			case 18:
				{
					CProfileManager.setProperty ("award7_", 1);
					break;
				}
			case 30:
				{
					CProfileManager.setProperty ("award8_", 1);
					break;
				}
			case 40:
				{
					CProfileManager.setProperty ("award9_", 1);
					break;
				}
			case 25:
				{
					CProfileManager.setProperty ("award10_", 1);
					break;
				}
			case 10:
				{
					CProfileManager.setProperty ("award11_", 1);
					break;
				}
			case 20:
				{
					CProfileManager.setProperty ("award18_", 1);
					break;
				}
			case 29:
				{
					CProfileManager.setProperty ("award19_", 1);
					break;
				}
			case 39:
				{
					CProfileManager.setProperty ("award20_", 1);
					break;
				}
			case 1:
				{
					CProfileManager.setProperty ("award30_", 1);
					break;
				}
			}
		}

		private void considerSingleLevelAward ()
		{

		}


		/// <summary>
		/// Looks up the counter by award name and adds _count. Names not in the list are silently
		/// ignored, and when names repeat only the first match is changed.
		/// </summary>
		public void addProgress (string _name, int _count = 1)
		{
			var award = awards.Find (a => a.name == _name);
			if (award != null)
			{
				award.count += _count;
			}
		}


		private void considerAwardMedals ()
		{
		}
		private Dictionary<string, int> level_awards;
		private List<SingleAward> awards;
	}
}
