using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Plays the game's sounds at the profile's volume ("sound_volume", 0..100).
    /// </summary>
    public static class CSoundManager
    {
        /// <summary>
        /// The click of the UI buttons.
        /// </summary>
        public static AudioClip button_click;

        static AudioSource click_source;

        static float volume
        {
            get { return CProfileManager.getProperty("sound_volume") / 100f; }
        }

        /// <summary>
        /// Plays clip on source after delay scaled seconds (at once for no delay); the owner runs
        /// the wait.
        /// </summary>
        public static void StartSound(MonoBehaviour owner, AudioSource source, AudioClip clip, float delay = 0f)
        {
            if (delay > 0)
                owner.StartCoroutine(playAfter(source, clip, delay));
            else
                play(source, clip);
        }

        static IEnumerator playAfter(AudioSource source, AudioClip clip, float delay)
        {
            yield return new WaitForSeconds(delay);
            play(source, clip);
        }

        static void play(AudioSource source, AudioClip clip)
        {
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }

        public static void SetAllSoundVolume()
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
                source.volume = volume;
        }

        public static void SetAllSoundPause(bool pause)
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                if (pause)
                    source.Pause();
                else
                    source.UnPause();
            }
        }

        /// <summary>
        /// Plays the button click on source, or on the manager's own source, kept across scenes.
        /// </summary>
        public static void buttonClick(AudioSource source = null)
        {
            if (source == null)
            {
                if (!click_source)
                {
                    GameObject holder = new GameObject("sound_manager");
                    Object.DontDestroyOnLoad(holder);
                    click_source = holder.AddComponent<AudioSource>();
                }
                source = click_source;
            }
            play(source, button_click);
        }
    }
}
