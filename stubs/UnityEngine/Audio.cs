// Stand-in of the Unity engine for this project: AudioClip and AudioSource (silent: they keep what is set). Not the engine.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    /// <summary>No output: it keeps its clip, volume and whether it plays (until Stop or Pause).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        bool paused;

        public void Play() { isPlaying = clip != null; paused = false; }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { isPlaying = paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        void OnEnable() { if (playOnAwake) Play(); }
    }
}
