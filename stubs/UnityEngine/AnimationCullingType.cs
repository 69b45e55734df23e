// Stand-in for UnityEngine's AnimationCullingType.
namespace UnityEngine
{
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}
