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

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Distance along the unit ray to the shape; a start inside hits at 0.</summary>
        internal virtual bool RayHit(Ray ray, out float t) { t = 0f; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        IEnumerable<Vector3> Corners()
        {
            Vector3 h = size * 0.5f;
            for (int i = 0; i < 8; i++)
                yield return transform.TransformPoint(new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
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
        internal override bool RayHit(Ray ray, out float t)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 hi = size * 0.5f, lo = -hi;
            float tmin = 0f, tmax = float.PositiveInfinity;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] - 1e-6f || o[i] > hi[i] + 1e-6f) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmin > tmax + 1e-6f || tmax < 0f) return false;
            t = tmin;
            return true;
        }
    }

    public struct Ray
    {
        Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }

        public Vector3 origin;
        public Vector3 direction { get { return m_direction; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & layerMask) != 0)
                    yield return c;
        }

        /// <summary>Hits along the ray up to maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                float t;
                if (c.RayHit(ray, out t) && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>As in Unity 4, tests the sphere against the colliders' bounding boxes.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders(~0).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
    }
}
