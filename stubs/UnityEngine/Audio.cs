// Stand-in for the Unity engine: audio clips are blank placeholders with a name and a length;
// an AudioSource plays nothing but reports what it is asked to play.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        // 0 plays the same everywhere; above 0 the source sits in the world and is not heard
        // from further than maxDistance away from the main camera.
        public float spatialBlend;
        public float maxDistance = 500f;
        [NotCopied] bool playing;
        [NotCopied] float startedAt;

        // Play was called, Stop was not, and a clip that does not loop has not run its length.
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }

        bool CanPlay { get { return enabled && gameObject.activeInHierarchy && !gameObject.IsAsset; } }

        public void Play()
        {
            if (!CanPlay || clip == null) return;
            playing = true;
            startedAt = Time.time;
            Heard(clip);
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!CanPlay || clip == null) return;
            Heard(clip);
        }
        public void Stop() { playing = false; }

        void Heard(AudioClip c)
        {
            Camera listener = Camera.main;
            if (spatialBlend > 0f && listener != null && Vector3.Distance(listener.transform.position, transform.position) > maxDistance) return;
            Runtime.Say("sound " + c.name);
        }
    }
}
