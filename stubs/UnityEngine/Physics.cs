// Stand-in for UnityEngine's Physics: rays hit the enabled BoxColliders of active objects, each taken as an axis-aligned box
// (its center and size scaled by its transform's scale, placed at its transform's position; rotation is not taken into account).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool Raycast(Ray ray) { return Raycast(ray, Mathf.Infinity); }
        public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask).ToArray(); }

        /// <summary>Every box the ray enters within maxDistance on a layer of the mask, nearest first.</summary>
        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Component c in Scene.ActiveComponents())
            {
                BoxCollider box = c as BoxCollider;
                if (box == null || !box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 scale = box.transform.lossyScale;
                Vector3 center = box.transform.position + Vector3.Scale(box.center, scale);
                Vector3 half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), Math.Abs(box.size.z * scale.z)) * 0.5f;
                float distance;
                // A box that holds the ray's origin is hit at distance 0 here, whereas Unity's
                // raycasts never report colliders they start inside.
                if (Enter(ray, center - half, center + half, out distance) && distance <= maxDistance)
                {
                    // The normal and the other fields of the hit stay at their defaults, unlike
                    // Unity, which fills in the surface normal.
                    hits.Add(new RaycastHit { collider = box, distance = distance, point = ray.GetPoint(distance) });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        /// <summary>Where the ray enters the box (0 when it starts inside), by the slab method.</summary>
        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < min[axis] || o > max[axis]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }
}
