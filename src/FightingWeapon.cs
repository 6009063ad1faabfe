using UnityEngine;
using System.Collections;

namespace game
{
    /// <summary>
    /// Lets a unit (hero, wife, mercenary) fight: it runs along the road to an enemy, fights it on
    /// contact and goes home when the enemy dies or the fight is stopped.
    /// </summary>
    public class FightingWeapon : MonoBehaviour
    {
        public float damage = 1f;
        public float hit_cooldown = 1f;

        private CWorker unit;
        private CEnemy enemy;
        private int going_point;
        private Coroutine fighting;

        void Awake()
        {
            unit = GetComponent<CWorker>();
        }

        /// <summary>
        /// Sends the unit at the enemy's waypoint. False when the unit is busy or, with check_road,
        /// when no road leads there (the bosses pick a free unit that can come and skip the check).
        /// </summary>
        public bool addTargetEnemy(CEnemy _enemy, bool check_road = true)
        {
            int point = CWaypoins.Instance.getNearPoint(_enemy.transform.position);
            if (enemy != null || !unit.isFreeState()) return false;
            if (check_road && !CUnitController.Instance.UnitCanCome(point, unit.unit_type)) return false;

            enemy = _enemy;
            going_point = point;
            unit.setVisible(true);
            unit.setStateTrigger(CWorker.ResetWorkingLayer);
            unit.setStateTrigger(CWorker.trigerGoToFight);
            unit.goRun(true);
            unit.moveTo(point);
            return true;
        }

        /// <summary>
        /// While going, follows the enemy from waypoint to waypoint and gives up when it is gone.
        /// </summary>
        void Update()
        {
            if (enemy == null || fighting != null) return;
            if (!enemy.isAlive() || !enemy.isVisible())
            {
                stopFight("StopFight");
                return;
            }
            int point = CWaypoins.Instance.getNearPoint(enemy.transform.position);
            if (point != going_point)
            {
                going_point = point;
                unit.moveTo(point);
            }
        }

        /// <summary>
        /// An enemy met the unit (CWorker.tryToScare); the fight starts when it is the one the unit
        /// was sent at.
        /// </summary>
        public void contactWithEnemy(CEnemy _enemy)
        {
            if (enemy == null || _enemy != enemy || fighting != null) return;
            unit.pauseMove(true);
            enemy.startFight(unit);
            unit.nextDirection(enemy.transform.position, false);
            unit.setStateTrigger(CWorker.trigerFight);
            fighting = StartCoroutine(fight(enemy));
        }

        /// <summary>
        /// Hits every hit_cooldown until the enemy dies. A BossController boss is not hit: its
        /// fighters stay until the controller ends the fight.
        /// </summary>
        private IEnumerator fight(CEnemy e)
        {
            bool under_boss = e.GetComponent<BossController>();
            while (enemy == e && e.isAlive())
            {
                yield return new WaitForSeconds(hit_cooldown);
                if (enemy == e && !under_boss) e.HitEnemy(damage);
            }
            if (enemy != e) yield break;
            fighting = null;
            e.addAwardsProgress(unit.unit_type);
            stopFight("Kill");
        }

        /// <summary>
        /// Ends the fight (or the way to it) with the given animator trigger and sends the unit home.
        /// </summary>
        public void stopFight(string trigger)
        {
            if (enemy == null) return;
            CEnemy e = enemy;
            enemy = null;
            if (fighting != null)
            {
                StopCoroutine(fighting);
                fighting = null;
            }
            // A BossController ends its fight itself.
            if (e.isAlive() && !e.GetComponent<BossController>()) e.stopFight(unit);
            unit.setStateTrigger(Animator.StringToHash(trigger));
            unit.goRun(false);
            unit.goHome();
        }
    }
}
