using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace game
{
    /// <summary>
    /// A boss that goes through stages. Stage 1 is a mercenary fight ordered by clicks; its killing
    /// blow moves the boss to the next stage, and subclasses say how later stages go. While it walks
    /// free it picks objects on its way and wrecks them.
    /// </summary>
    public class EnemyBoss : CEnemy
    {
        public string boss_name;
        public GameObject bubble_pos;
        public GameObject multi_marker;
        public Sprite need_res_type;
        public int need_res_count;

        protected int current_stage = 1;
        protected bool static_pause_enable;
        protected CUniversalObject static_target;

        private List<CWorker> warriors = new List<CWorker>();
        private Coroutine breaking;
        private bool stage_kill;

        protected new void Start()
        {
            base.Start();
            multi_marker = Instantiate(multi_marker);
        }

        protected new void Update()
        {
            base.Update();
            multi_marker.transform.position = new Vector3(transform.position.x, transform.position.y, -7.5f);
            if (static_target == null && !static_pause_enable && warriors.Count == 0 && isMoving && isAlive() && isVisible())
            {
                static_target = searchStaticTarget();
                if (static_target) moveTo(static_target.place_pos);
            }
        }

        /// <summary>
        /// Stage 1: a click sends one more free mercenary at the boss.
        /// </summary>
        protected new void OnMouseUp()
        {
            CWorker merc = CUnitController.Instance.getFreeUnit(E_PEOPLE_TYPE.E_MERCENARY, CWaypoins.Instance.getNearPoint(transform.position));
            if (merc && merc.GetComponent<FightingWeapon>().addTargetEnemy(this, false))
            {
                warriors.Add(merc);
                showMarker();
            }
        }

        void OnMouseEnter()
        {
            showBubble();
        }

        void OnMouseExit()
        {
            CLevelController.Instance.Bubble.hideBubble();
        }

        protected virtual void showBubble()
        {
            BubbleInfo info = new BubbleInfo(boss_name, bubble_pos.transform.position, new ResourceList(need_res_type, need_res_count));
            CLevelController.Instance.Bubble.ShowBubble(info, 0f);
        }

        protected void showMarker()
        {
            setTarget(true);
        }

        public override int getActiveWarriorsCount()
        {
            return warriors.Count;
        }

        /// <summary>
        /// The boss stands and fights every comer; it keeps its radar and click zone so that more
        /// fighters can join.
        /// </summary>
        public override void startFight(CWorker warrior)
        {
            StateMashine.SetTrigger(trigerFight);
            pauseMove(true);
            nextDirection(warrior.transform.position, false);
            if (!warriors.Contains(warrior)) warriors.Add(warrior);
        }

        /// <summary>
        /// One fighter leaves (null: all). When none is left a wrecking that the fight cancelled is
        /// given up, and the boss walks on unless it died.
        /// </summary>
        public override void stopFight(CWorker warrior = null)
        {
            if (warrior) warriors.Remove(warrior);
            else warriors.Clear();
            if (warriors.Count > 0) return;
            base.stopFight(warrior);
            if (breaking != null) StopCoroutine(breaking);
            if (static_pause_enable && isAlive())
            {
                static_pause_enable = false;
                static_target = null;
                Arrived();
            }
        }

        /// <summary>
        /// Blows count in the mercenary stage only. A killing blow (or a forced kill) ends the stage
        /// instead; the last stage's nextBossStage kills the boss with HitEnemy(-1).
        /// </summary>
        public override void HitEnemy(float damage = 1f)
        {
            if (stage_kill || !isAlive())
                base.HitEnemy(damage);
            else if (damage < 0 || (current_stage == 1 && current_HP - damage <= 0))
            {
                stage_kill = true;
                nextBossStage();
                stage_kill = false;
            }
            else if (current_stage == 1)
                base.HitEnemy(damage);
        }

        protected virtual void nextBossStage()
        {
            current_stage++;
            freeMercenaries();
        }

        /// <summary>
        /// Asked when a round of the fight ends: true while the boss stays in play. A plain boss has
        /// one stage only.
        /// </summary>
        protected virtual bool hasNextStage()
        {
            return false;
        }

        /// <summary>
        /// Ends the round: every fighter of the boss goes home; a boss with no next stage dies.
        /// </summary>
        protected void freeMercenaries()
        {
            new List<CWorker>(warriors).ForEach(w => w.GetComponent<FightingWeapon>().stopFight("StopFight"));
            if (!hasNextStage()) HitEnemy(-1);
        }

        protected virtual CUniversalObject searchStaticTarget()
        {
            return null;
        }

        protected virtual IEnumerator breakStaticTarget()
        {
            yield break;
        }

        /// <summary>
        /// At the chosen object's waypoint the boss stands and wrecks it.
        /// </summary>
        protected override void Arrived()
        {
            if (static_target && !static_pause_enable && lastRoadPoint == static_target.place_pos)
            {
                StateMashine.SetTrigger(trigerFight);
                nextDirection(static_target.transform.position);
                breaking = StartCoroutine(breakStaticTarget());
                return;
            }
            static_target = null;
            base.Arrived();
        }
    }
}
