// Stand-in for Unity's audio: no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        // Master volume, 0 to 1.
        public static float volume { get; set; } = 1f;
    }
}
