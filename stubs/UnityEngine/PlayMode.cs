// Stand-in for UnityEngine's PlayMode: which animations Play stops.
namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
