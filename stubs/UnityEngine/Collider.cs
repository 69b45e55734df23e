// Stand-in for UnityEngine's Collider: a hit shape that can be switched off (no physics runs here).
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}
