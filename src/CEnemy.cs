/*
 * Moves an enemy along a list of waypoint indices, scares workers inside its radar zone and takes
 * damage until it dies. EnemyBase creates it hidden, gives it a path through setMovePositions and
 * later calls activateEnemy, which resets HP and places it on the first waypoint. Arrived and
 * problemOnRoad then pick each next waypoint by stepping an index forward or back. startFight and
 * stopFight switch fight_enable and the colliders, and an enemy with a BossController hands its
 * fights to that controller. When it dies, destroyEnemy hides it and passes it to CEnemyController
 * so its base can reuse it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game;

namespace game
{

    public class CEnemy : CPeople
    {
        public float max_HP = 10f;
        public IMMUNE_TYPE immune_type = IMMUNE_TYPE.NONE;
        public AudioClip create_enemy;
        public AudioClip kill_enemy;
        public AudioClip hit_enemy;
        public E_ENEMY_TYPES enemy_type;
        public GameObject marker;
        public GameObject always_visible_marker;
        public GameObject start_effect_prefab;
        /// <summary>
        /// Waypoint indices copied from the base's path; moveIndex is the entry being walked to,
        /// and step (+1 or -1) is the walking direction.
        /// </summary>
        protected List<int> movePositions;
        private int indexNextPosition;
        protected int moveIndex = -1;

        private int step = 1;   //step by road array
        protected float current_HP;

        protected static int trigerStop = Animator.StringToHash("Stop");
        protected static int trigerGo = Animator.StringToHash("Move");
        protected static int trigerGoWithBag = Animator.StringToHash("MoveWithBag");
        protected static int trigerFight = Animator.StringToHash("Attack");
        protected static int trigerStopFight = Animator.StringToHash("LosingFight");
        protected static int trigerDead = Animator.StringToHash("LosingFight");
        protected static int stateDie = Animator.StringToHash("Base.Die");
        protected static int stateInHome = Animator.StringToHash("Base.InHome");

        protected Animator StateMashine;
        protected AudioSource audioSource;
        protected Collider radar_zone;
        protected Collider click_zone;
        /// <summary>
        /// True while fighting or while the animator is switched off; it stops scaring and stops
        /// waitStopTime from resuming movement.
        /// </summary>
        protected bool fight_enable;
        private BossController boss_controller;
        /// <summary>
        /// Cleared after the first activateEnemy, so showEffect creates the start effect instance
        /// only once and reuses it on later activations.
        /// </summary>
        private bool first_time_moving = true;
        protected void Start()
        {
            base.Start();
            current_HP = max_HP;
            audioSource = gameObject.AddComponent<AudioSource>();
            StateMashine = CommonIncludes.getChildGameObject(gameObject, "image").GetComponent<Animator>();
            radar_zone = CommonIncludes.getChildGameObject(gameObject, "radar_zone").GetComponent<Collider>();
            click_zone = this.gameObject.GetComponent<Collider>();
            // Stays hidden until activateEnemy is called.
            setVisible(false);
            if (marker)
            {
                // Replaces the prefab reference with a hidden scene instance.
                marker = Instantiate(marker);
                marker.SetActive(false);
            }
            if (always_visible_marker)
            {
                always_visible_marker = Instantiate(always_visible_marker);
                always_visible_marker.SetActive(false);
            }
            // Adds the in-game bonus on top of the configured speed.
            speed += CInGameBonus.getBonusSpeed(enemy_type, speed);
            boss_controller = this.GetComponent<BossController>();
        }

        public void SetWorkAnimation(string animationName)
        {
            StateMashine.Play(animationName, -1, 0f);
        }

        public void enableAnimator(bool b)
        {
            StateMashine.enabled = b;
          
            // Switching the animator off counts as fighting, so Update stops scaring workers until
            // it is switched back on.
            fight_enable = !b;
        
        }

        public void setMovePositions(List<int> path)
        {
            if (path == null)
            {
                return;
            }
            // Keeps its own copy of the path; index 0 is the spawn point, so walking starts toward
            // index 1.
            movePositions = new List<int>(path);
            moveIndex = 1;
        }

        public void activateEnemy()
        {
            if (movePositions == null)
            {
                return;
            }
            // A pooled enemy that is activated again gets full HP and walks forward from the
            // start.
            current_HP = max_HP;
            moveIndex = 1;
            step = 1;

            Vector3 cur_pos = CWaypoins.Instance.getPoint(movePositions[0]).position;
            setCurrentPosition(cur_pos, 0);
            if (movePositions.Count > 0)
            {
                StateMashine.SetTrigger(trigerGo);
                resetRoad();
                moveTo(movePositions[moveIndex]);
            }

            // The spawn waypoint becomes LastRoadPoint, which BossController passes to getFreeUnit
            // when it sends mercenaries.
            LastRoadPoint = movePositions[0];

            CSoundManager.StartSound(this, audioSource, create_enemy);
            setVisible(true);
            target_setted = false;
            if (marker) marker.SetActive(false);
            // The hint marker is shown only while the profile property isShowHint is not zero.
            if (always_visible_marker && CProfileManager.getProperty("isShowHint") != 0) always_visible_marker.SetActive(true);
            radar_zone.enabled = true;
            click_zone.enabled = true;

            showEffect(cur_pos);
            first_time_moving = false;
        }

        protected void showEffect(Vector3 cur_pos)
        {
            if (start_effect_prefab)
            {
                // Moves the effect 10 units lower on z than the enemy before playing "blast".
                cur_pos.z -= 10f;
                if (first_time_moving) start_effect_prefab = Instantiate(start_effect_prefab);
                start_effect_prefab.transform.position = cur_pos;
                start_effect_prefab.GetComponent<Animator>().Play("blast");
            }
        }

        public virtual int getActiveWarriorsCount()
        {
            // A boss reports its arrived warriors; an ordinary enemy always reports 1.
            if (boss_controller)
                return boss_controller.getActiveWarriorsCount();
            return 1;
        }

        protected void Update()
        {
            base.Update();

            if (marker)
            {
                marker.transform.position = new Vector3(transform.position.x, transform.position.y, -7.5f);
            }
            if (always_visible_marker)
            {
                always_visible_marker.transform.position = new Vector3(transform.position.x, transform.position.y, -7.5f);
                // Hides the hint marker as soon as isShowHint becomes zero during play.
                if (CProfileManager.getProperty("isShowHint") == 0) always_visible_marker.SetActive(false);
            }
            // Scaring runs every frame, but only while the enemy is not fighting, is alive and is
            // visible.
            if (!fight_enable && isAlive() && isVisible())
            {
                scary();
            }
        }

        protected virtual void scary()
        {
            CUnitController.Instance.getWorkersInZone(radar_zone.bounds).
                ForEach(delegate (CWorker w) {
                    // Every worker inside the radar bounds is scared again on each frame.
                    w.ScareMe(this, 0, -1);
                });
        }

        public bool isAlive()
        {
            return current_HP > 0;
        }

        public bool isUntouchable()
        {
            return immune_type != IMMUNE_TYPE.NONE;
        }

        protected override void Arrived()
        {
            // Reaching a waypoint advances the index by step. Walking backward past index 0 turns
            // forward again at index 1: with [a,b,c] and step -1, arriving at a gives -1, so the
            // enemy then heads to b.
            moveIndex += step;
            if (moveIndex < 0)
            {
                moveIndex = 1;
                step = -step;
            }
            else if (moveIndex >= movePositions.Count)
            {
                // On a closed loop (first point equals last) it restarts at index 1; index 0
                // matches the point just reached.
                if (movePositions[0] == movePositions[movePositions.Count - 1])
                {
                    moveIndex = 1;
                    step = 1;
                }
                else
                {
                    // An open path bounces back: with 4 points, arriving at index 3 gives 4, so
                    // the enemy turns around at index 2. A subclass can take over through
                    // enableCustomMove, and then no next waypoint is chosen here.
                    moveIndex = movePositions.Count - 2;
                    step = -step;
                    custom_enemy_move = enableCustomMove();
                    if (custom_enemy_move) return;
                }
            }

            moveTo(movePositions[moveIndex]);
        }
        protected bool custom_enemy_move;
        protected virtual bool enableCustomMove()
        {
            // The default keeps the normal bounce at the end of the path.
            return false;
        }

        protected override void problemOnRoad(CUniversalObject problem)
        {
            if (!custom_enemy_move)
            {
                // A blocked road turns the enemy around toward the previous waypoint. For example,
                // walking forward to index 3 gives index 2, or index 1 when waypoint 2 is the
                // problem's own place.
                step = -step;
                moveIndex += step;
                // Walking back a second point stops at either end of the list.
                if (problem.place_pos == movePositions[moveIndex])
                {
                    moveIndex = Mathf.Clamp(moveIndex + step, 0, movePositions.Count - 1);
                }
                moveTo(movePositions[moveIndex]);
            }
            else
                moveTo(movePositions[movePositions.Count - 1]);
        }

        protected IEnumerator waitStopTime(float stopTime, CommonIncludes.procedure need_to_do = null)
        {

            // Pauses for stopTime, then resumes and runs the callback only if the enemy is still
            // out of a fight, alive and visible.
            pauseMove(true);
            yield return new WaitForSeconds(stopTime);
            if (!fight_enable && isAlive() && isVisible())
            {
                pauseMove(false);
                if (need_to_do != null) need_to_do();
            }
        }

        public virtual void startFight(CWorker warrior)
        {

            StateMashine.SetTrigger(trigerFight);
            // A boss hands the fight to BossController and skips the steps below, so its colliders
            // stay enabled and clicks can still reach it.
            if (boss_controller)
            {
                boss_controller.startFight(warrior);
                return;
            }

            fight_enable = true;
            target_setted = true;
            // With both colliders off, the enemy scares no one and ignores clicks while it fights.
            radar_zone.enabled = false;
            click_zone.enabled = false;
            pauseMove(true);
            nextDirection(warrior.transform.position, false);
            
            if (marker) marker.SetActive(false);
            if (always_visible_marker) always_visible_marker.SetActive(false);
        }

        public virtual void stopFight(CWorker warrior = null)
        {
            target_setted = false;
            fight_enable = false;
            if (marker)
                marker.SetActive(false);
            // While the enemy is still moving, only the flags and marker are cleared.
            if (isMoving)
                return;
            // A dead enemy stays paused with its colliders off.
            if (this.isAlive())
            {

                pauseMove(false);
                radar_zone.enabled = true;
                click_zone.enabled = true;
                StateMashine.SetTrigger(trigerGo);
            }
        }

        public virtual void HitEnemy(float damage = 1f)
        {
            // Hits are ignored while the enemy is already dead, hidden or playing the Die state.
            if (current_HP <= 0 || !isVisible() || StateMashine.GetCurrentAnimatorStateInfo(0).fullPathHash == stateDie) return;
            if (damage >= 0)
            {
                // Normal damage lands only on enemies whose immune type is NONE; immune enemies
                // return here without losing HP.
                if (immune_type != IMMUNE_TYPE.NONE)
                    return;
                // Example: with HP 10, damage 4 leaves 6 and returns; a later hit of 6 brings it
                // to 0 and runs the death steps below.
                current_HP -= damage;
                if (current_HP > 0)
                    return;
            }
            else
                current_HP = -1f;

            if (always_visible_marker) always_visible_marker.SetActive(false);
            // HP is already at or below zero here, so stopFight only clears the flags and the
            // marker.
            stopFight();
            pauseMove(true);
            StateMashine.SetTrigger(trigerDead);

            CInGameAwards.Instance.addProgress("enemy_kill");

            CSoundManager.StartSound(this, audioSource, kill_enemy);
            // The sprite is reported only when the root object has a SpriteRenderer.
            if (this.gameObject.GetComponent<SpriteRenderer>())
                CLevelController.Instance.AddHidenResources(this.gameObject.GetComponent<SpriteRenderer>().sprite);
            StartCoroutine(destroyEnemy());
        }

        public void addAwardsProgress(E_PEOPLE_TYPE war_type)
        {
            // Only kills by the hero or the wife count toward these three named awards.
            if (war_type == E_PEOPLE_TYPE.E_HERO || war_type == E_PEOPLE_TYPE.E_WIFE)
            {
                switch (enemy_type)
                {
                    case E_ENEMY_TYPES.ENEMY_GREEN_BOSS: CInGameAwards.Instance.addProgress("skeleton"); break;
                    case E_ENEMY_TYPES.ENEMY_SUCCUB: CInGameAwards.Instance.addProgress("succubus"); break;
                    case E_ENEMY_TYPES.ENEMY_WITCH: CInGameAwards.Instance.addProgress("witch"); break;
                }
            }
        }

        protected virtual IEnumerator destroyEnemy()
        {

            this.radar_zone.enabled = false;
            this.click_zone.enabled = false;

            CSoundManager.StartSound(this, audioSource, kill_enemy);
            // Waits for the length of the animator state that is playing when the coroutine
            // starts, then hides the enemy.
            float anim_time = StateMashine.GetCurrentAnimatorStateInfo(0).length;
            yield return new WaitForSeconds(anim_time);
            StateMashine.SetTrigger(trigerStop);
            setVisible(false);
            // The controller moves this enemy out of its base's active range, so the base can
            // activate it again later.
            CEnemyController.Instance.destroyEnemy(this);
        }

        private IEnumerator showArrow()
        {
            // need_show_tip also works as a lock: a second call during the 3 seconds returns at
            // once.
            if (!need_show_tip) yield break;

            need_show_tip = false;
            GameObject tip = CommonIncludes.getChildGameObject(this.gameObject, "tip");
            if (!tip) yield break;
            tip.SetActive(true);
            yield return new WaitForSeconds(3f);
            tip.SetActive(false);
            need_show_tip = true;
        }

        protected void OnMouseUp()
        {
            if (!isAlive() || !isVisible()) return;
            CLevelController.Instance.block_object_click = true;
            // A click sends the hero only when one exists and this enemy is not already targeted
            // or immune.
            if (CUnitController.Instance.getWorkerByType(E_PEOPLE_TYPE.E_HERO) && !isTargetSetted())
            {
                target_setted = CUnitController.Instance.getWorkerByType(E_PEOPLE_TYPE.E_HERO).GetComponent<FightingWeapon>().addTargetEnemy(this);
                if (marker)
                    marker.SetActive(target_setted);
            }
        }

        bool target_setted;

        public void setTarget(bool b)
        {
            target_setted = b;
            if (marker)
                marker.SetActive(target_setted);
        }

        private bool need_show_tip = true;
        public bool isTargetSetted()
        {
            // Immune enemies count as already targeted, so clicks and getRandomAliveEnemy skip
            // them.
            return target_setted | (immune_type != IMMUNE_TYPE.NONE);
        }
    }
}
