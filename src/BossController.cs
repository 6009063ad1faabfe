/*
 * Runs a group fight against a boss that sits on the same object as a CEnemy and a NeedStepByStep.
 * Each click on the boss sends one free mercenary, up to max_warrior_count, and lights one marker
 * slot. CEnemy.startFight forwards each arriving warrior here. The first arrival starts a
 * coroutine that asks NeedStepByStep for progress every quarter second, updates the timing slider,
 * and then either kills the boss or ends the fight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{

    public class BossController : MonoBehaviour
    {

        public GameObject multi_marker;
        public int max_warrior_count = 4;
        public GameObject[] offset_points;
        /// <summary>
        /// Mercenaries sent by clicks, counted before they arrive; also the index of the next
        /// marker slot to light. Only stopFight sets it back to zero.
        /// </summary>
        private int current_warrior_count;
        /// <summary>
        /// Warriors that have reached the boss, in arrival order; warriors[0] decides the damage
        /// factor in considerPrice.
        /// </summary>
        private List<CWorker> warriors;
        private CEnemy enemy;
        private SpriteRenderer[] markers;
        private NeedStepByStep step;
        private Slider timing_slider;
        private GameObject bubble_pos;
        private bool is_bubble_visible;

        void Start()
        {
            enemy = GetComponent<CEnemy>();
            step = GetComponent<NeedStepByStep>();
            // Both components are required; without either one, this controller removes itself and
            // does nothing.
            if (!enemy || !step)
            {
                Destroy(this);
                return;
            }
            warriors = new List<CWorker>();
            if (multi_marker)
            {
                // Replaces the prefab reference with a scene instance, so all later code works on
                // that copy.
                multi_marker = Instantiate(multi_marker);
                GameObject markers_go = CommonIncludes.getChildGameObject(multi_marker, "markers");
                markers = markers_go.GetComponentsInChildren<SpriteRenderer>(true);
                GameObject icons = CommonIncludes.getChildGameObject(multi_marker, "icons");
                List<SpriteRenderer> icons_list = new List<SpriteRenderer>();
                // Only icons named "mid" are passed to NeedStepByStep.
                System.Array.ForEach(icons.GetComponentsInChildren<SpriteRenderer>(true), delegate (SpriteRenderer icon) {
                    if (icon.name == "mid")
                        icons_list.Add(icon);
                });
                if (GetComponent<NeedStepByStep>()) GetComponent<NeedStepByStep>().setIcons(icons_list);
                timing_slider = CommonIncludes.getChildGameObject(multi_marker, "timing").GetComponent<Slider>();
                bubble_pos = CommonIncludes.getChildGameObject(multi_marker, "bubble_pos");
            }
        }

        public int getActiveWarriorsCount()
        {
            return warriors.Count;
        }

        void Update()
        {
            if (multi_marker)
            {
                // Keeps the marker at the boss's x and y, with a fixed z of -7.5.
                multi_marker.transform.position = new Vector3(transform.position.x, transform.position.y, -7.5f);
            }
            if (is_bubble_visible)
            {
                // While the pointer hovers, the bubble is shown again and moved every frame so it
                // follows the boss.
                showBubble();
                CLevelController.Instance.Bubble.updatePosition(bubble_pos.transform.position);
            }
        }

        void OnMouseUp()
        {
            // Set before any check, so the click is used up even when no mercenary is sent.
            CLevelController.Instance.block_object_click = true;
            if (current_warrior_count >= max_warrior_count) return;
            // There must be more mercenaries in total than this boss has already taken: with 2
            // mercenaries and 2 already sent, the click does nothing.
            if (CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_MERCENARY).Count <= current_warrior_count) return;
            if (!CLevelController.Instance.EnoughResource(step.Resource, 1) || !enemy.isAlive()) return;
            // The count rises only when a free mercenary is sent.
            CWorker merc = CUnitController.Instance.getFreeUnit(E_PEOPLE_TYPE.E_MERCENARY, enemy.LastRoadPoint);
            if (!merc) return;
            if (markers != null && markers.Length > current_warrior_count) markers[current_warrior_count].gameObject.SetActive(true);
            current_warrior_count += 1;
            merc.GetComponent<FightingWeapon>().addTargetEnemy(enemy, false);
        }

        void OnMouseEnter()
        {
            showBubble();
            is_bubble_visible = true;
        }

        void OnMouseExit()
        {
            CLevelController.Instance.Bubble.hideBubble();
            is_bubble_visible = false;
        }

        void OnMouseOver()
        {
            // While hovering, the bubble is refreshed only when NeedStepByStep reports that the
            // need has changed.
            if (GetComponent<NeedStepByStep>().needIsChanged())
            {
                showBubble();
            }
        }

        private void showBubble()
        {
            BubbleInfo info = new BubbleInfo(
                  "green_boss",
                  bubble_pos.transform.position,
                  GetComponent<NeedStepByStep>().getCurrentNeed());
            CLevelController.Instance.Bubble.ShowBubble(info, 0.25f);
        }

        public void startFight(CWorker warrior)
        {
            enemy.pauseMove(true);
            if (warriors.Count == 0)
            {
                // Only the first arrival turns the boss toward itself and starts the progress
                // coroutine.
                enemy.nextDirection(warrior.transform.position, false);
                StartCoroutine(considerPrice());
            }
            else if (warriors.Count <= offset_points.Length)
            {
                // Later arrivals take offset points in order: the second warrior (Count 1) goes to
                // offset_points[0], and arrivals beyond offset_points.Length keep their own
                // position.
                warrior.setCurrentPosition(offset_points[warriors.Count - 1].transform.position, 0);
            }

            warriors.Add(warrior);
            // Clears the targeted flag and hides CEnemy's single marker.
            enemy.setTarget(false);
        }

        private void stopFight()
        {
            warriors.ForEach(delegate (CWorker w) {
                w.GetComponent<FightingWeapon>().stopFight("StopFight");
            });
            warriors.Clear();
            System.Array.ForEach(markers, delegate (SpriteRenderer m) {
                m.gameObject.SetActive(false);
            });
            enemy.stopFight();
            current_warrior_count = 0;
        }

        private void killBoss()
        {
            stopFight();
            multi_marker.SetActive(false);
            // Negative damage is CEnemy's instant kill, which skips the immunity check.
            enemy.HitEnemy(-1);
        }

        IEnumerator considerPrice()
        {
            float work_ratio = 0f;
            while (work_ratio < 1f)
            {
                yield return new WaitForSeconds(0.25f);
                // The step factor is 2 only when the first warrior's weapon damage is exactly
                // 1000.
                int factor = warriors[0].GetComponent<FightingWeapon>().damage == 1000 ? 2 : 1;
                work_ratio = step.getNextStep(warriors.Count, factor);
                // A negative ratio from NeedStepByStep ends the fight without a kill.
                if (work_ratio < 0f)
                {
                    stopFight();
                    yield break;
                }
                if (timing_slider)
                    timing_slider.value = Mathf.Lerp(1f, 0f, work_ratio);
            }
            killBoss();
        }
    }
}
