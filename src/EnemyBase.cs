/*
 * Spawns enemies of one prefab along one named path. enableBase turns the path into waypoint
 * indices, builds a pool of MaxCount enemies once, and starts moveNextEnemy on the controller,
 * which activates pool entries one at a time after a countdown. Entries below currentCount are
 * active, and removeEnemy moves a dead one out of that range so its slot can be used again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game;

namespace game
{
    [System.Serializable]
    public class EnemyBase
    {

        public EnemyBase()
        {
            Enable = false;
            enemies = new List<CEnemy>();
            PathPoints = new List<int>();
        }

        public bool Enable;

        public string path_name;

        private List<int> PathPoints;

        public CEnemy enemyPrefrab;

        public CUniversalObject block_object;

        public List<CUniversalObject> block_some_objects;

        [SerializeField]
        private bool day_or_night = true;

        [SerializeField]
        private int MaxCount = 1;
        /// <summary>
        /// A value above zero caps the total number of activations in the level; the default of -1
        /// means no cap.
        /// </summary>
        [SerializeField]
        private int FullLevelLimit = -1;
        private int currentCount;
        private int fullLevelCount = 0;

        public float Timer = 30;
        [SerializeField]
        private float StartTimer = 10;
        private float current_timer;

        public List<CEnemy> enemies;
        private Coroutine next_enemy_coroutine;


        public void enableBase(List<Vector3> path)
        {
            if (path == null)
            {
                return;
            }
            Enable = true;
            PathPoints.Clear();
            foreach (Vector3 wp in path)
            {
                // Each world point becomes the index of its nearest waypoint.
                PathPoints.Add(CWaypoins.Instance.getNearPoint(wp));
            }

            // The pool is built only once; after a re-enable, existing enemies keep the copy of
            // the path they were given before.
            if (enemies.Count == 0)
            {
                for (int i = 0; i < MaxCount; ++i)
                    createNewEnemy(false);
            }
            // Runs on the controller, because this class is not a MonoBehaviour and cannot host
            // coroutines.
            next_enemy_coroutine = CEnemyController.Instance.StartCoroutine(moveNextEnemy());
        }

        public void disableBase()
        {
            Enable = false;
            if (next_enemy_coroutine != null)
                CEnemyController.Instance.StopCoroutine(next_enemy_coroutine);
        }

        void createNewEnemy(bool isActive)
        {
            CEnemy tmp = GameObject.Instantiate(enemyPrefrab);
            tmp.setMovePositions(PathPoints);
            enemies.Add(tmp);
        }

        public IEnumerator moveNextEnemy()
        {
            while (Enable)
            {
                // The first wait uses StartTimer and every later wait uses Timer: with 10 and 30,
                // the first enemy comes after 10 counted seconds and the next ones every 30.
                float wait_timer = StartTimer >= 0 ? StartTimer : Timer;
                StartTimer = -1f;
                while (wait_timer >= 0)
                {
                    // Time counts down only while there is a free pool slot, the game is not
                    // paused and the day or night phase matches.
                    if (currentCount < MaxCount && !CLevelController.Instance.game_pause && CLevelTiming.Instance.day_or_night == day_or_night)
                        wait_timer -= Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                enemies[currentCount].activateEnemy();
                currentCount++;
                fullLevelCount++;
                // Example: with a limit of 5, the fifth activation disables the base and ends this
                // coroutine.
                if (FullLevelLimit > 0 && fullLevelCount >= FullLevelLimit)
                {
                    disableBase();
                    yield break;
                }
            }
        }

        public bool removeEnemy(CEnemy _enemy)
        {
            int index = enemies.FindIndex(delegate (CEnemy e) {
                return e.Equals(_enemy);
            });
            bool findEnemy = index >= 0;
            // Example: with currentCount 3 and the enemy at index 0 dying, currentCount becomes 2
            // and entries 0 and 2 swap, so indices 0 and 1 stay active.
            if (findEnemy && currentCount > 0)
            {
                currentCount--;
                CEnemy tmp = enemies[index];
                enemies[index] = enemies[currentCount];
                enemies[currentCount] = tmp; 
            }
            return findEnemy;
        }

        public void addTimer(float _time)
        {
            Timer += _time;
        }
    }
}
