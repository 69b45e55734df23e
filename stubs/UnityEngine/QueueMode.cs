// Stand-in for UnityEngine's QueueMode: whether a queued animation waits for the others.
namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }
}
