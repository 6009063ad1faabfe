/*
 * Freezes or thaws every enemy when an altar is toggled. Enabling puts each enemy in a new ice
 * block, stops its animation and movement, shifts it 0.55 on z and starts the level's freeze
 * pause. Disabling reverses those steps and destroys the blocks, unless enemies still stand in
 * freeze_zone. The blocks list ties the two calls together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
    public class FreezeEnemy : MonoBehaviour
    {
        public CUniversalObject iceblock_prefab;
        public Sprite freeze_sprite;
        public CUniversalObject freeze_zone;

        /// <summary>
        /// Ice blocks made by the last enable call; emptied by a disable that goes through.
        /// </summary>
        private List<CUniversalObject> blocks = new List<CUniversalObject>();

        public void enableAltar(bool b)
        {
            List<CEnemy> enemies = CEnemyController.Instance.getAllEnemies();

            if (b)
            {
                foreach (CEnemy _e in enemies)
                {
                    CUniversalObject block = GameObject.Instantiate(iceblock_prefab);
                    block.transform.position = new Vector3(_e.transform.position.x,
                                                            _e.transform.position.y,
                                                            _e.transform.position.z - 0.15f);
                    block.GetComponent<Collider2D>().enabled = false;

                    blocks.Add(block);

                    _e.enableAnimator(false);
                    _e.pauseMove(true);

                    Vector3 e_pos = _e.transform.position;
                    _e.transform.position = new Vector3(e_pos.x, e_pos.y, e_pos.z + 0.55f);
                }

                //если вражины еще остались в зоне то заморозить алтарь можно только на 1 раз
                if (freeze_zone && CEnemyController.Instance.getEnemiesInZone(freeze_zone.GetComponent<Collider2D>()).Count > 0)
                    CLevelController.Instance.AddHidenResources(freeze_sprite, 1);

                // The coroutine is owned by the CLevelTiming object rather than this one.
                CLevelTiming.Instance.StartCoroutine(CLevelTiming.Instance.setFreezePause(true));
            } else
            {
                // While any enemy stays in the freeze zone, the disable request is ignored
                // entirely: enemies stay frozen and the blocks remain.
                if (freeze_zone && CEnemyController.Instance.getEnemiesInZone(freeze_zone.GetComponent<Collider2D>()).Count > 0)
                    return;

                foreach (CEnemy _e in enemies)
                {
                    _e.enableAnimator(true);
                    _e.pauseMove(false);

                    Vector3 e_pos = _e.transform.position;
                    // Subtracts the 0.55 added when freezing, which puts enemies frozen earlier
                    // back at their original depth.
                    _e.transform.position = new Vector3(e_pos.x, e_pos.y, e_pos.z - 0.55f);
                }

                blocks.ForEach(bk => Destroy(bk.gameObject));
                blocks.Clear();
                CLevelTiming.Instance.StartCoroutine(CLevelTiming.Instance.setFreezePause(false));
            }
        }
    }
}
