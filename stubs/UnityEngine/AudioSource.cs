// Stand-in for UnityEngine's AudioSource: plays a clip silently, "playing" for the clip's length of game time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] bool mPlaying;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;

        public bool isPlaying { get { return mPlaying; } }

        public void Play() { time = 0f; mPlaying = clip != null; }
        /// <summary>
        /// The delay is ignored and the clip starts at once, while Unity waits first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        /// <summary>
        /// PlayOneShot and PlayClipAtPoint play and track nothing here, while Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
        public void Stop() { mPlaying = false; time = 0f; }
        public void Pause() { mPlaying = false; }
        public void UnPause() { mPlaying = clip != null; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        void Update()
        {
            if (!mPlaying || clip == null) return;
            time += Time.deltaTime * pitch;
            if (time >= clip.length)
            {
                if (loop) time = clip.length > 0f ? time % clip.length : 0f;
                else { mPlaying = false; time = 0f; }
            }
        }
    }
}
