// Stand-in for Unity's 3D physics queries: UnityEngine.Physics, Collider, BoxCollider, Ray, RaycastHit
// (engine not available on .NET). Used for the GUI's box colliders and touch checks; nothing is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Distance along the unit ray to the shape; a start inside hits at 0 with normal -direction.</summary>
        internal virtual bool RayHit(Ray ray, out float t, out Vector3 normal) { t = 0f; normal = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        IEnumerable<Vector3> Corners()
        {
            Vector3 h = size * 0.5f;
            for (int i = 0; i < 8; i++)
                yield return transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 lo = Vector3.one * float.PositiveInfinity, hi = -lo;
                foreach (Vector3 p in Corners()) { lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p); }
                Bounds b = new Bounds();
                b.SetMinMax(lo, hi);
                return b;
            }
        }

        /// <summary>Slab test in the box's local space (the transform's position, rotation and scale undone);
        /// distances carry over since the mapping is affine and the local direction comes from the unit world one.</summary>
        internal override bool RayHit(Ray ray, out float t, out Vector3 normal)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            t = 0f; normal = -ray.direction;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] - 1e-6f || o[i] > hi[i] + 1e-6f) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i], s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax + 1e-6f || tmax < 0f) return false;
            if (tmin <= 0f || axis < 0) return true;
            t = tmin;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            normal = (transform.rotation * n).normalized;
            return true;
        }
    }

    public struct Ray
    {
        Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }

        public Vector3 origin;
        public Vector3 direction { get { return m_direction; } }
        public Vector3 GetPoint(float distance) { return origin + m_direction * distance; }
        public override string ToString() { return "Origin: " + origin + ", Dir: " + m_direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & layerMask) != 0)
                    yield return c;
        }

        /// <summary>Hits along the ray up to maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                float t; Vector3 n;
                if (c.RayHit(ray, out t, out n) && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t), normal = n, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>As in Unity 4, tests the sphere against the colliders' bounding boxes.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
    }
}
