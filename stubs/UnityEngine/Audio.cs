// Stand-in for Unity's audio: sources keep their settings and play state; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        // Master volume, 0 to 1.
        public static float volume { get; set; } = 1f;
    }
}
