/*
 * A component that holds the level's sound clips, set from outside, and publishes the most
 * recently awakened instance through the static Instance. A second LevelSounds replaces the first,
 * and Instance stays null until one has awoken.
 */
using UnityEngine;

namespace game
{
    /// <summary>
    /// The level's shared sound clips.
    /// </summary>
    public class LevelSounds : MonoBehaviour
    {
        public static LevelSounds Instance { get; private set; }

        public AudioClip hero_target1;
        public AudioClip hero_target2;
        public AudioClip wife_target1;
        public AudioClip wife_target2;
        public AudioClip go_to_work;
        public AudioClip scary_worker;
        public AudioClip castle_door;
        public AudioClip add_mercenary;
        public AudioClip add_worker;
        public AudioClip add_resource;
        public AudioClip show_panel;

        void Awake()
        {
            Instance = this;
        }
    }
}
