// Stand-in for UnityEngine's TextureWrapMode.
namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
}
