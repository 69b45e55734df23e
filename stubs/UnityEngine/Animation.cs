// Stand-in for UnityEngine's legacy Animation: plays the clips it was given; a clip ends after its length of game time.
// An animation on an inactive object plays nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> mStates = new List<AnimationState>();
        readonly List<AnimationState> mQueue = new List<AnimationState>();

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
        public bool animatePhysics;

        public AnimationState this[string name] { get { return Find(name); } }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in mStates)
                if (s.name == name) return s;
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState existing = Find(newName);
            if (existing != null) mStates.Remove(existing);
            mStates.Add(new AnimationState(newName, clip) { wrapMode = clip.wrapMode });
            if (this.clip == null) this.clip = clip;
        }

        public void RemoveClip(string clipName)
        {
            AnimationState s = Find(clipName);
            if (s != null) mStates.Remove(s);
        }

        public int GetClipCount() { return mStates.Count; }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s != null ? s.clip : null;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in mStates)
                    if (s.mPlaying) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.mPlaying;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            if (clip == null) return false;
            AnimationState s = Find(clip.name) ?? FindByClip(clip);
            return s != null && Play(s.name, mode);
        }

        AnimationState FindByClip(AnimationClip c)
        {
            foreach (AnimationState s in mStates)
                if (s.clip == c) return s;
            return null;
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (!isActiveAndEnabled) return false;
            // Every state stops whatever the PlayMode or layer, while Unity with StopSameLayer
            // stops only states on the same layer.
            foreach (AnimationState other in mStates) other.mPlaying = false;
            mQueue.Clear();
            s.time = 0f;
            s.mPlaying = true;
            return true;
        }

        /// <summary>
        /// CrossFade ignores fadeLength and switches at once, while Unity blends the two clips over
        /// that time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        /// <summary>
        /// The same state object is returned and queued, while Unity's PlayQueued makes and returns
        /// a separate queued copy of the state.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return null;
            }
            if (!isActiveAndEnabled) return null;
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                foreach (AnimationState other in mStates) other.mPlaying = false;
                s.time = 0f;
                s.mPlaying = true;
            }
            else mQueue.Add(s);
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in mStates) { s.mPlaying = false; s.time = 0f; }
            mQueue.Clear();
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null) { s.mPlaying = false; s.time = 0f; }
        }

        public void Rewind() { foreach (AnimationState s in mStates) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }
        /// <summary>
        /// Sample does nothing here, while Unity applies the current state of each clip to the
        /// object.
        /// </summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return mStates.ToArray().GetEnumerator(); }

        void Start()
        {
            if (playAutomatically && clip != null && !isPlaying) Play();
        }

        void Update()
        {
            float dt = Time.deltaTime;
            bool finished = false;
            foreach (AnimationState s in mStates)
            {
                if (!s.mPlaying) continue;
                s.time += dt * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                bool ends = mode == WrapMode.Default || mode == WrapMode.Once;
                if (ends && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
                {
                    s.mPlaying = false;
                    s.time = 0f;
                    finished = true;
                }
            }
            if (finished && !isPlaying && mQueue.Count > 0)
            {
                AnimationState next = mQueue[0];
                mQueue.RemoveAt(0);
                next.time = 0f;
                next.mPlaying = true;
            }
        }
    }
}
