// Stand-in for UnityEngine's ResourceRequest: an asynchronous Resources load, finished at once.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        readonly Object mAsset;

        internal ResourceRequest(Object asset) { mAsset = asset; }

        public Object asset { get { return mAsset; } }
    }
}
