// Stand-in for UnityEngine's WaitForFixedUpdate: a coroutine resumes on the next frame (one fixed step per frame here).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
