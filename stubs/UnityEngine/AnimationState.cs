// Stand-in for UnityEngine's AnimationState: one clip's playback state inside an Animation.
namespace UnityEngine
{
    [System.Serializable]
    public class AnimationState
    {
        internal bool mPlaying;
        internal WrapMode mWrapMode;

        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        /// <summary>
        /// weight and layer are stored but never read by Animation, while Unity blends and stops
        /// states by them.
        /// </summary>
        public float weight = 1f;
        public int layer;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public float length { get { return clip != null ? clip.length : 0f; } }
        public bool enabled { get { return mPlaying; } set { mPlaying = value; } }
        public WrapMode wrapMode { get { return mWrapMode; } set { mWrapMode = value; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 1f; }
            set { time = value * length; }
        }
    }
}
