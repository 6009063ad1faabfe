using UnityEngine;

namespace game
{
    /// <summary>
    /// The voice of a person: plays the clips the person asks for on its own audio source.
    /// </summary>
    public class SoundActivator : MonoBehaviour
    {
        private AudioSource audio_source;

        public void enableSound(AudioClip clip)
        {
            if (!audio_source)
                audio_source = gameObject.AddComponent<AudioSource>();
            CSoundManager.StartSound(this, audio_source, clip);
        }
    }
}
