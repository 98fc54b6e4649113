// Stand-in for the Unity engine's physics (Unity is not rebuilt): rays against the box colliders
// of active objects, taken as axis-aligned boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// A hit with no collider throws here, where Unity gives null; Unity would also prefer an
        /// attached rigidbody's transform.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_names, layerName); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest hit within maxDistance on a layer that layerMask lets through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            if (ray.direction == Vector3.zero)
                return false;
            foreach (var go in Engine.s_objects)
            {
                if (!go.activeInHierarchy || (layerMask & 1 << go.layer) == 0)
                    continue;
                foreach (var box in go.m_components.OfType<BoxCollider>())
                {
                    var t = go.transform;
                    Vector3 c = t.TransformPoint(box.center), half = Vector3.Scale(box.size, t.lossyScale) * 0.5f;
                    // Starting near at 0 lets a ray whose origin is inside a box hit it at
                    // distance 0 with a zero normal; Unity ignores colliders that contain the
                    // origin.
                    float near = 0, far = best;
                    int axis = -1;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        float d = ray.direction[i], o = ray.origin[i], lo = c[i] - Math.Abs(half[i]), hi = c[i] + Math.Abs(half[i]);
                        if (Math.Abs(d) < 1e-8f)
                        {
                            if (o < lo || o > hi)
                                far = -1;
                            continue;
                        }
                        float t0 = (lo - o) / d, t1 = (hi - o) / d;
                        if (t0 > t1) { var s = t0; t0 = t1; t1 = s; }
                        if (t0 > near) { near = t0; axis = i; }
                        far = Math.Min(far, t1);
                    }
                    if (near > far || hitInfo.collider != null && near == best)
                        continue;
                    var normal = Vector3.zero;
                    if (axis >= 0)
                        normal[axis] = -Math.Sign(ray.direction[axis]);
                    best = near;
                    hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near, normal = normal };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
