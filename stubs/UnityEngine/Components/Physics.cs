// Stand-in for Unity's UnityEngine.Physics and RaycastHit (engine not available here).
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // Casts against the boxes of enabled colliders on active objects and reports the nearest one; as in Unity,
        // a collider the ray starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            // There are no layers here; Unity's default mask skips the Ignore Raycast layer.
            foreach (var collider in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled) continue;
                // Every collider is its unrotated box; Unity follows sphere, capsule and mesh
                // shapes and rotation.
                collider.GetBox(out var center, out var half);
                if (Intersect(ray, center, half, out float distance) && distance > 0f && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance) };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Intersect(Ray ray, Vector3 center, Vector3 half, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { ray.origin.x - center.x, ray.origin.y - center.y, ray.origin.z - center.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { half.x, half.y, half.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-8f)
                {
                    if (MathF.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }
}
