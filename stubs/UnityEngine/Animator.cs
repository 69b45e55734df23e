// Stand-in for UnityEngine's Animator: keeps its parameters; its one state plays a clip of stateLength seconds of game time from when it was added.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> mBools = new Dictionary<string, bool>();
        float mStartTime = -1f;

        // Length in seconds of the state that plays.
        public float stateLength = 1f;

        void Awake()
        {
            mStartTime = Time.time;
        }

        public void SetBool(string name, bool value) { mBools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return mBools.TryGetValue(name, out value) && value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float start = mStartTime < 0f ? Time.time : mStartTime;
            float length = stateLength > 0f ? stateLength : 1f;
            return new AnimatorStateInfo(length, (Time.time - start) / length);
        }
    }
}
