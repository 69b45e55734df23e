// Stand-in for UnityEngine's Space: world or local coordinates for Translate and Rotate.
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
}
