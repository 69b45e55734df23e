// Stand-in for UnityEngine's AnimatorStateInfo: the length of the playing state and how far it has played (1 = once through).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly float mLength;
        readonly float mNormalizedTime;

        public AnimatorStateInfo(float length, float normalizedTime)
        {
            mLength = length;
            mNormalizedTime = normalizedTime;
        }

        public float length { get { return mLength; } }
        public float normalizedTime { get { return mNormalizedTime; } }
    }
}
