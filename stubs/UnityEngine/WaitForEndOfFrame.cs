// Stand-in for UnityEngine's WaitForEndOfFrame: a coroutine resumes at the end of the current frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
