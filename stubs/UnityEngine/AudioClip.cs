// Stand-in for UnityEngine's AudioClip: a named sound with a length (silent here).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public int frequency = 44100;
        public int channels = 2;
        public int samples;
    }
}
