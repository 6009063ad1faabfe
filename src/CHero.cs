/*
 * Hero worker that registers itself with CUnitController in its first Update and adds its own
 * AudioSource for the attack clip. When it gets a target, it plays one of two random voice lines,
 * taken from the hero set or the wife set according to unit_type.
 */
using UnityEngine;

namespace game
{
    public class CHero : CWorker
    {
        public AudioClip attack_enemy_sound;

        AudioSource audio_source;
        bool isFirstUpdate = true;

        void Start()
        {
            base.Start();
            audio_source = gameObject.AddComponent<AudioSource>();
            audio_source.clip = attack_enemy_sound;
            current_relax_timer = 100f;
        }

        /// <summary>
        /// This hides CWorker.Update with new, and the base update still runs every frame after the
        /// one-time registration.
        /// </summary>
        new void Update()
        {
            if (isFirstUpdate)
            {
                isFirstUpdate = false;
                CUnitController.Instance.AddHero(this);
            }
            base.Update();
        }

        public override void addTarget(CUniversalObject _target, Vector3 _offset)
        {
            base.addTarget(_target, _offset);
            int r_v = Random.Range(0, 2);
            if (unit_type == E_PEOPLE_TYPE.E_HERO)
                playSound((r_v == 0) ? LevelSounds.Instance.hero_target1 : LevelSounds.Instance.hero_target2);
            else
                playSound((r_v == 0) ? LevelSounds.Instance.wife_target1 : LevelSounds.Instance.wife_target2);
        }

    }
}
