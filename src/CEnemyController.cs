/*
 * Holds every EnemyBase and serves as the scene-wide lookup for enemies. Bases without a
 * block_object are switched on at Start. On each frame, every other base is switched on or off
 * depending on the stages of its blocking objects. The queries walk each base's pooled enemies and
 * keep only the visible, living ones, and destroyEnemy returns a dead enemy to the base that owns
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using game;

namespace game
{
    public class CEnemyController : MonoBehaviour
    {
        public List<EnemyBase> enemies_base;

        public static CEnemyController Instance { get; private set; }

        void OnEnable()
        {

            // The controller enabled most recently becomes Instance.
            Instance = this;
        }

        void Start()
        {
            foreach (EnemyBase eb in enemies_base)
            {
                if (!eb.block_object)
                {
                    eb.enableBase(getPathByName(eb.path_name));
                }
            }
        }


        void Update()
        {
            foreach (EnemyBase eb in enemies_base)
            {
                if (eb.block_object)
                {
                    // A base is blocked while block_object has a stage other than "inactive". If
                    // that stage is "inactive", any entry in block_some_objects with a stage other
                    // than "inactive" blocks it instead. These other objects are checked only when
                    // block_object has a stage at all.
                    Stage check_stage = eb.block_object.config.getCurrentStage();
                    if (check_stage != null)
                    {
                        if (check_stage.StageName == "inactive")
                            check_stage = null;
                        foreach (CUniversalObject co in eb.block_some_objects)
                        {
                            Stage st = co.config.getCurrentStage();
                            if (st != null && st.StageName != "inactive")
                            {
                                check_stage = st;
                                break;
                            }
                        }
                    }
                    // The base is switched only when its state has to change, so the spawn
                    // coroutine is not restarted on every frame.
                    if ((check_stage == null) && !eb.Enable)
                    {
                        eb.enableBase(getPathByName(eb.path_name));
                    }
                    else if ((check_stage != null) && eb.Enable)
                    {
                        eb.disableBase();
                    }
                }
            }
        }

        List<Vector3> getPathByName(string name)
        {
            // Returns the points of the first Graf on this object whose graph_name matches; null
            // makes enableBase ignore the call.
            Graf[] grafs = GetComponents<Graf>();
            foreach (Graf gr in grafs)
            {
                if (gr.graph_name == name)
                    return gr.points;
            }
            return null;
        }

        public void destroyEnemy(CEnemy _enemy)
        {

            foreach (EnemyBase eb in enemies_base)
            {
                // Stops at the first base that owned the enemy.
                if (eb.removeEnemy(_enemy))
                    break;
            }
        }

        public List<CEnemy> getEnemiesInZone(Collider2D zone)
        {
            List<CEnemy> enemies_list = new List<CEnemy>();
            foreach (EnemyBase eb in enemies_base)
            {
                foreach (CEnemy e in eb.enemies)
                {
                    Vector3 pos = e.gameObject.transform.position;
                    // Tests only the enemy's position point against the 2D collider.
                    if (zone.OverlapPoint(pos))
                    {
                        if (e.isVisible() && e.isAlive())
                            enemies_list.Add(e);
                    }
                }
            }
            return enemies_list;
        }

        public CEnemy getRandomAliveEnemy()
        {
            List<CEnemy> enemy_list = getAllEnemies();
            // Removes targeted and immune enemies; returns null when none are left.
            enemy_list.RemoveAll(e => e.isTargetSetted());
            if (enemy_list.Count <= 0)
                return null;
            return enemy_list[Random.Range(0, enemy_list.Count)];
        }

        public List<CEnemy> getAllEnemies()
        {
            List<CEnemy> enemies_list = new List<CEnemy>();
            foreach (EnemyBase eb in enemies_base)
            {
                foreach (CEnemy e in eb.enemies)
                {
                    if (e.isVisible() && e.isAlive())
                        enemies_list.Add(e);
                }
            }
            return enemies_list;
        }

        public void killAll()
        {
            foreach (EnemyBase eb in enemies_base)
            {
                foreach (CEnemy e in eb.enemies)
                {
                    // Hidden or already dead pooled enemies pass through HitEnemy's early return.
                    e.HitEnemy(-1f);
                }
            }
        }
    }
}
