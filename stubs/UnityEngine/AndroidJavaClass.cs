// Stand-in for UnityEngine's AndroidJavaClass: there is no Android runtime, so calls do nothing and return defaults.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
