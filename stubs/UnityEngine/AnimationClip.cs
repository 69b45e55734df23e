// Stand-in for UnityEngine's AnimationClip: a named clip with a length in seconds.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode = WrapMode.Default;
        public bool legacy = true;

        public AnimationClip() { }

        public AnimationClip(string name, float length)
        {
            mName = name;
            this.length = length;
        }
    }
}
