// Stand-in for UnityEngine's BoxCollider: a box-shaped Collider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }
}
