// Stand-in of the Unity engine for this project: AudioClip and AudioSource (silent: they keep what is set). Not the engine.
namespace UnityEngine
{
    public class AudioClip : Object { }

    /// <summary>No output: it keeps its clip, volume and whether it plays (until Pause).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        bool paused;

        public void Play() { isPlaying = clip != null; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
    }
}
