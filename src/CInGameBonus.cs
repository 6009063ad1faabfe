/*
 * Applies the player's purchased bonuses, each stored in the profile as bonusN_ with a value above
 * 0, to the current level. enableBonuses walks bonus numbers 1 to 27 and changes scene objects,
 * enemy spawn entries and level timers directly. It also sets three static values that other code
 * can read. The bonuses with no case there (2, 7, 13, 16, 20, 21, 25 and 27) are the ones checked
 * by the two getBonusSpeed overloads. Those overloads read the profile on every call and return a
 * speed adjustment instead of changing anything.
 */
using UnityEngine;

namespace game
{
	public class CInGameBonus : MonoBehaviour
	{
		/// <summary>
		/// These values stay at their defaults unless enableBonuses sets them.
		/// </summary>
		public static float succubus_pause = 0f;
		public static float unfreeze_timer = 0f;
		public static float bonfire_radius = 1f;


		/// <summary>
		/// Returns an amount to add to the speed, not the new speed. With speed 2 and the matching
		/// bonus owned it returns 0.2; otherwise it returns 0. Each check names a different type,
		/// so at most one bonus applies.
		/// </summary>
		public static float getBonusSpeed (E_PEOPLE_TYPE type, float current_speed)
		{
			if ( CProfileManager.getProperty("bonus7_")>0 && type==E_PEOPLE_TYPE.E_PEON)
			{
				return current_speed * 0.1f;
			}
			if (CProfileManager.getProperty("bonus13_")>0  && type == E_PEOPLE_TYPE.E_WIFE)
			{
				return current_speed * 0.1f;
			}
			if (CProfileManager.getProperty("bonus27_")>0 && type == E_PEOPLE_TYPE.E_HERO)
			{
				return current_speed * 0.1f;
			}
			if (CProfileManager.getProperty("bonus21_")>0 && type == E_PEOPLE_TYPE.E_MERCENARY)
			{
				return current_speed * 0.1f;
			}
			return 0f;
		}

		/// <summary>
		/// Returns a negative amount for the matching enemy type. Speed 3 with the bonus owned
		/// gives -0.3.
		/// </summary>
		public static float getBonusSpeed (E_ENEMY_TYPES type, float current_speed)
		{
			if (CProfileManager.getProperty("bonus2_")>0 && type == E_ENEMY_TYPES.ENEMY_SKELETON)
			{
				return -current_speed * 0.1f;
			} 
			if (CProfileManager.getProperty("bonus16_")>0 && type == E_ENEMY_TYPES.ENEMY_WITCH)
			{
				return -current_speed * 0.1f;
			}
			if (CProfileManager.getProperty("bonus20_")>0 && type == E_ENEMY_TYPES.ENEMY_GOBLIN)
			{

				return -current_speed * 0.1f;
			}
			if (CProfileManager.getProperty("bonus25_")>0 && type == E_ENEMY_TYPES.ENEMY_SUCCUB)
			{
				return -current_speed * 0.1f;
			}
			return 0f;
		}



		/// <summary>
		/// Changes the existing objects in place, so calling it a second time applies every effect
		/// again. For example, tower cooldowns would be halved twice.
		/// </summary>
		public static void enableBonuses ()
		{
			for (int i = 1; i <= 27; i++)
			{
				if (CProfileManager.getProperty ("bonus" + i + "_") > 0)
				{
					switch (i)
					{
					case 1:
						{
							// Passes a fixed 1 with the cooldown stage name to every object named
							// food_field.
							var foods = CLevelController.Instance.getUniObjects ("food_field");

							foods.ForEach (x =>
							{
								x.reduceWorkTime (1f, "cooldown");
							});

							break;
						}
					case 3:
						{
							// altar work timer work time (10%)
							var altars = CLevelController.Instance.getUniObjects ("_altar", true);
							altars.ForEach (x =>
							{
								if (x.config.getStageByName ("active_stage") != null)
								{
									// The amount passed is minus 10% of the active stage's
									// WorkTime. A WorkTime of 20 passes -2; altars without that
									// stage are skipped.
									x.reduceWorkTime (-1f*(x.config.getStageByName ("active_stage").WorkTime * 0.1f), "active_stage");
								}
							});

							break;
						}
					case 4:
						{
							// tower (attack period x 2 time less)
							var towers = CLevelController.Instance.getUniObjects ("tower");

							towers.ForEach (x =>
							{
								// Halves the cooldown of each tower, so 2 becomes 1.
								x.GetComponent<Tower> ().fire_cooldown = x.GetComponent<Tower> ().fire_cooldown * 0.5f;
							});
							break;
						}
					case 5:
						{
							updateBuildingTimer ("mill", 0.9f);
							break;
						}
					case 6:
						{
							updateEnemyCD ("Skeleton", 0.1f);
							break;
						}
					case 8:
						{
							updateBuildingTimer ("lumbercamp", 0.9f);
							break;
						}
					case 9:
						{
							updateBuildingTimer ("factory", 0.9f);
							break;
						}
					case 10:
						{
							var goblin_base = CLevelController.Instance.getUniObject ("goblin_base");

							if (goblin_base)
							{
								// Halves the price only when a goblin base exists in the level.
								goblin_base.GetComponent<GoblinBaseController> ().freedom_price = goblin_base.GetComponent<GoblinBaseController> ().freedom_price * 0.5f;
							}
							break;
						}
					case 11:
						{
							// altar work timer default time (10%)
							var altars = CLevelController.Instance.getUniObjects ("_altar", true);
							altars.ForEach (x =>
							{
								if (x.config.getStageByName ("default_stage") != null)
								{
									// Same as case 3, but uses the default stage's WorkTime.
									x.reduceWorkTime (-1f*(x.config.getStageByName ("default_stage").WorkTime * 0.1f), "default_stage");
								}
							});
							break;
						}
					case 12:
						{
							updateEnemyCD ("Succubus", 0.1f);
							break;
						}
					case 14:
						{
							CLevelTiming.Instance.addGoldTimer (10f);
							break;
						}
					case 15:
						{
							succubus_pause = 3f;
							break;
						}
					case 17:
						{
							updateEnemyCD ("Witch", 0.10f);
							break;
						}
					case 18:
						{
							unfreeze_timer = 7f;
							break;
						}
					case 19:
						{
							CLevelTiming.Instance.addDayNightTimers (10f, -5f);
							break;
						}
					case 22:
						{
							bonfire_radius = 1.3f;
							break;
						}
					case 23:
						{
							updateEnemyCD ("Goblin", 0.10f);
							break;
						}
					case 24:
						{
							updateBuildingTimer ("druid_temple", 0.9f);
							break;
						}
					case 26:
						{
							var tents = CLevelController.Instance.getUniObjects ("military_tent");

							foreach (var tent in tents)
							{
								// The collider's radius and the radar image's scale both grow by
								// 30%, so the drawn radar keeps matching the detection area.
								var tent_collider = (tent.GetComponent<MilitaryTent>().radar as CircleCollider2D);
								tent_collider.radius += tent_collider.radius * 0.3f;
								tent.GetComponent<MilitaryTent>().radar_image.transform.localScale *= 1.3f;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Matches by substring of the prefab name, so every spawn entry whose prefab name contains
		/// the text is changed. With ratio 0.1, a Timer of 30 becomes 33. Nothing happens when
		/// there is no enemy controller.
		/// </summary>
		private static void updateEnemyCD (string enemy_name, float ratio)
		{
			if (CEnemyController.Instance)
			{
				foreach (var enemy in CEnemyController.Instance.enemies_base)
				{
					if (enemy.enemyPrefrab.name.Contains (enemy_name))
					{
						enemy.Timer += enemy.Timer * ratio;
					}
				}
			}
		}

		/// <summary>
		/// Changes only the single object returned for that name. With ratio 0.9, a work_timer of
		/// 10 becomes 9; a missing building is skipped.
		/// </summary>
		private static void updateBuildingTimer (string build_name, float ratio)
		{
			var building = CLevelController.Instance.getUniObject (build_name);
			if (building)
			{
				building.GetComponent<YankeeBuilding> ().work_timer = building.GetComponent<YankeeBuilding> ().work_timer * ratio;
			}
		}
	}
}
