// Stand-in for Unity's audio: nothing is heard; a source plays for its clip's length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float endsAt = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return endsAt >= 0f && (loop || Time.time < endsAt); } }
        public void Play() { endsAt = Time.time + (clip != null ? clip.length : 0f); if (clip == null || clip.length <= 0f) endsAt = loop ? Time.time : -1f; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { endsAt = -1f; }
        public void Pause() { endsAt = -1f; }
        /// <summary>
        /// PlayOneShot has an empty body here and plays nothing, unlike Unity, which plays the clip
        /// once at volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
