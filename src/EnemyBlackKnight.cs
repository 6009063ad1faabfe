/*
 * A three-stage boss built on EnemyBoss. Stage 1 uses the base class's click handling. In stage 2,
 * a click sends the hero if enough need_res_type is available, and each hero fight pays one unit,
 * waits seven seconds, dims one sword icon and lowers need_res_count until hasNextStage advances
 * at zero. nextBossStage swaps the multi_marker icon groups, makes the knight immune except to
 * altar spells in stage 3, and kills it after that. Its overrides also choose a building or tree
 * as a static target and break it unless warriors are engaged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace game {
    public class EnemyBlackKnight : EnemyBoss
    {
        protected override void showBubble()
        {
            // From stage 3 on, the bubble shows only the name, with null need data and no delay.
            if (current_stage < 3)
                base.showBubble();
            else
            {
                BubbleInfo info_black = new BubbleInfo(
                    boss_name,
                    bubble_pos.transform.position,
                    null, null);
                CLevelController.Instance.Bubble.ShowBubble(info_black, 0f);
            }
        }

        protected void OnMouseUp()
        {
            // Every click is used up, but stages other than 1 and 2 do nothing more.
            if (!this.isAlive() || !isVisible()) return;
            CLevelController.Instance.block_object_click = true;
            if (current_stage == 1)
            {
                base.OnMouseUp();
            }
            else if (current_stage == 2)
            {
                bool enough_price = CLevelController.Instance.EnoughResource(need_res_type);
                if (enough_price)
                {
                    // The marker is shown only when the hero accepts the knight as a target.
                    bool target_setted = CUnitController.Instance.getWorkerByType(E_PEOPLE_TYPE.E_HERO).GetComponent<FightingWeapon>().addTargetEnemy(this);
                    if (target_setted)
                        showMarker();
                }
            }
        }



        public override void startFight(CWorker warrior)
        {
            base.startFight(warrior);

            // Only stage 2 fights run the paying coroutine.
            if (current_stage == 2)
            {
                StartCoroutine(fightWithHero(warrior));
            }
        }

        protected override void nextBossStage()
        {
            if (current_stage == 1)
            {
                CommonIncludes.getChildGameObject(multi_marker, "stage1_icons").SetActive(false);
                CommonIncludes.getChildGameObject(multi_marker, "stage2_icons").SetActive(true);
            }
            else if (current_stage == 2)
            {
                CommonIncludes.getChildGameObject(multi_marker, "stage2_icons").SetActive(false);
                CommonIncludes.getChildGameObject(multi_marker, "stage3_icons").SetActive(true);
                // From here on, ordinary damage no longer lands and the knight counts as already
                // targeted.
                immune_type = IMMUNE_TYPE.ONLY_ALTAR_SPELL;
            }
            else
            {
                multi_marker.SetActive(false);
                // After stage 2, negative damage kills the knight despite its immunity.
                HitEnemy(-1);
            }
            base.nextBossStage();
        }

        protected override bool hasNextStage()
        {
            // Always returns true; in stage 2 with no count left, it advances the stage first.
            if (current_stage == 2 && need_res_count == 0)
                nextBossStage();
            return true;
        }

        IEnumerator fightWithHero(CWorker warrior)
        {
            CLevelController.Instance.EnoughAndConsiderPrice(new ResourceList(need_res_type, 1));
            yield return new WaitForSeconds(7f);
            // Example: with need_res_count 3, "sword3" is dimmed using the arguments
            // 255,255,255,100, and the count drops to 2.
            CommonIncludes.getChildGameObject(multi_marker, "sword" + need_res_count).GetComponent<SpriteRenderer>().color = CommonIncludes.ConvertColor(255, 255, 255, 100);
            need_res_count--;
            freeMercenaries();
        }


        protected override CUniversalObject searchStaticTarget()
        {
            // Candidates are buildings whose Upgrade is not -1 plus active trees, all reachable by
            // the hero; one is picked at random, or null if there are none.
            List<CUniversalObject> candidates_b = CLevelController.Instance.objects_list.FindAll(obj => obj.GetComponent<YankeeBuilding>());
            candidates_b.RemoveAll(b => b.GetComponent<UpgradeBuilding>().Upgrade == -1);
            List<CUniversalObject> candidates_t = CLevelController.Instance.objects_list.FindAll(obj => obj.Name == "tree");
            candidates_t.RemoveAll(t => t.config.getCurrentStage().StageName != "active");
            candidates_b.AddRange(candidates_t);
            candidates_b.RemoveAll(b => !CUnitController.Instance.UnitCanCome(b.place_pos, E_PEOPLE_TYPE.E_HERO));
            return candidates_b.Count > 0 ? candidates_b[Random.Range(0, candidates_b.Count)] : null;
        }

        protected override IEnumerator breakStaticTarget()
        {
            static_pause_enable = true;
            // A tree takes 1.5 s to break and a building takes 4 s.
            float aggro_timer = static_target.Name == "tree" ? 1.5f : 4f;
            yield return new WaitForSeconds(aggro_timer);
            // Any engaged warrior or a vanished target cancels the break.
            if (getActiveWarriorsCount() > 0 || static_target == null)
                yield break;
            if (static_target.Name == "tree")
            {
                // A tree moves on one stage only if it is still active.
                if (static_target.config.getCurrentStage().StageName == "active")
                    static_target.GoToNextStage();
            }
            else
            {
                static_target.gameObject.GetComponent<YankeeBuilding>().resetAllWorkers();
                static_target.gameObject.GetComponent<UpgradeBuilding>().breakBuilding();
            }
            static_target = null;
            StateMashine.SetTrigger(trigerGo);
            // Calling Arrived picks the next waypoint as if the knight had just reached one.
            Arrived();
            static_pause_enable = false;
        }
    }
}
