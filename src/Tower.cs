using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// While enabled, hits an enemy in its radar every fire_cooldown seconds.
    /// </summary>
    public class Tower : MonoBehaviour
    {
        public float fire_cooldown = 1f;
        public Collider2D radar;

        private bool tower_enabled;
        private float timer;

        public bool isEnabled()
        {
            return tower_enabled;
        }

        public void enable(bool b)
        {
            tower_enabled = b;
            timer = 0;
        }

        void Update()
        {
            if (!tower_enabled)
                return;
            timer += Time.deltaTime;
            if (timer < fire_cooldown)
                return;
            // A loaded tower waits for the next enemy that comes into the radar.
            List<CEnemy> enemies = CEnemyController.Instance.getEnemiesInZone(radar);
            if (enemies.Count == 0)
                return;
            timer = 0;
            enemies[0].HitEnemy();
        }
    }
}
