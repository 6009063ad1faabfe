/*
 * Rotates a tower's cannon through a list of poses on a timer, sweeping back and forth. Each pose
 * supplies the head sprite and the radar collider that the Tower uses. Rotation only advances
 * while the Tower reports itself enabled. Once the NeedStepByStep ratio on the same object reaches
 * one half, the interval is raised a single time to 12 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    [System.Serializable]
    public class CannonPos
    {
        public Sprite head_image;
        public Collider2D radar;
    }

    public class CannonRotate : MonoBehaviour
    {
        public SpriteRenderer head;

		public GameObject radar_image;
        public List<CannonPos> positions;

        public float rotate_timer = 8.0f;

        private Tower tower;
        private NeedStepByStep need_sbs;
        
        private float current_timer;
        /// <summary>
        /// Index into positions. It starts at 0 and step starts at +1, so the first rotation shows
        /// pose 1.
        /// </summary>
        private int current_pos;
        private int step = 1;


        private bool timer_single_updated = false;

        void Start()
        {
            tower = GetComponent<Tower>();
            need_sbs = GetComponent<NeedStepByStep>();
        }

        void Update()
        {
            if (tower.isEnabled())
            {
                current_timer += Time.deltaTime;
                if (current_timer > rotate_timer)
                {
                    // Zeroing the timer drops any overshoot past rotate_timer, so each pose holds
                    // for at least that long.
                    current_timer = 0.0f;
                    current_pos += step;

                    // The reversal is checked after moving, so an end pose is shown before the
                    // sweep turns back; with three poses the index runs 0, 1, 2, 1, 0, 1.
                    if (current_pos == 0 || current_pos == positions.Count - 1)
                        step = -step;

                    tower.radar = positions[current_pos].radar;
                    head.sprite = positions[current_pos].head_image;
                }

                if (!timer_single_updated && need_sbs.getRatio() >= 0.5f)
                {
                    timer_single_updated = true;
                    rotate_timer = 12; //автоулучшение
                }
            }
        }
    }
}
