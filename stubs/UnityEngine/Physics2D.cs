// Stand-in for Unity's 2D physics: UnityEngine.Physics2D, Collider2D, BoxCollider2D, CircleCollider2D, Rigidbody2D,
// HingeJoint2D, Collision2D, RaycastHit2D (engine not available on .NET).
// Queries do real geometry on the enabled colliders of active objects; bodies only drift by their velocity
// (no gravity, no collisions) and collision/trigger messages are not generated (the tests send them).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>World-space shape of a 2D collider: a convex polygon (corners in order) or, when pts is null, a circle.</summary>
    internal struct Shape2D
    {
        public Vector2[] pts;
        public Vector2 c;
        public float r;

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        public bool Contains(Vector2 p)
        {
            if (pts == null) return (p - c).sqrMagnitude <= r * r;
            int pos = 0, neg = 0;
            for (int i = 0; i < pts.Length; i++)
            {
                float s = Cross(pts[(i + 1) % pts.Length] - pts[i], p - pts[i]);
                if (s > 1e-6f) pos++; else if (s < -1e-6f) neg++;
                if (pos > 0 && neg > 0) return false;
            }
            return true;
        }

        /// <summary>Ray from o along unit d: a start inside the shape hits at 0 with normal -d (Unity 4).</summary>
        public bool Ray(Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            t = 0f; n = -d;
            if (Contains(o)) return true;
            if (d.sqrMagnitude == 0f) return false;
            if (pts == null)
            {
                Vector2 m = o - c;
                float b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0f) return false;
                n = (o + d * t - c).normalized;
                return true;
            }
            t = float.PositiveInfinity;
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2 a = pts[i], e = pts[(i + 1) % pts.Length] - a;
                float den = Cross(d, e);
                if (Math.Abs(den) < 1e-12f) continue;
                float te = Cross(a - o, e) / den, s = Cross(a - o, d) / den;
                if (te < 0f || s < 0f || s > 1f || te >= t) continue;
                t = te;
                n = new Vector2(e.y, -e.x).normalized;
                if (Vector2.Dot(n, d) > 0f) n = -n;
            }
            return !float.IsPositiveInfinity(t);
        }

        public bool OverlapsCircle(Vector2 cc, float rr)
        {
            if (pts == null) return (c - cc).sqrMagnitude <= (r + rr) * (r + rr);
            if (Contains(cc)) return true;
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2 a = pts[i], e = pts[(i + 1) % pts.Length] - a;
                float s = e.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(cc - a, e) / e.sqrMagnitude) : 0f;
                if ((a + e * s - cc).sqrMagnitude <= rr * rr) return true;
            }
            return false;
        }

        public void MinMax(out Vector2 lo, out Vector2 hi)
        {
            if (pts == null) { lo = c - new Vector2(r, r); hi = c + new Vector2(r, r); return; }
            lo = hi = pts[0];
            foreach (Vector2 p in pts)
            {
                lo = new Vector2(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y));
                hi = new Vector2(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y));
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract Shape2D WorldShape();

        /// <summary>World axis-aligned box of the shape, at the transform's z with no depth.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 lo, hi;
                WorldShape().MinMax(out lo, out hi);
                Bounds b = new Bounds();
                float z = transform.position.z;
                b.SetMinMax(new Vector3(lo.x, lo.y, z), new Vector3(hi.x, hi.y, z));
                return b;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>The box corners through the transform (position, rotation, scale of the whole hierarchy).</summary>
        internal override Shape2D WorldShape()
        {
            Vector2 h = size * 0.5f;
            var pts = new Vector2[4];
            pts[0] = transform.TransformPoint(new Vector2(-h.x, -h.y));
            pts[1] = transform.TransformPoint(new Vector2(h.x, -h.y));
            pts[2] = transform.TransformPoint(new Vector2(h.x, h.y));
            pts[3] = transform.TransformPoint(new Vector2(-h.x, h.y));
            return new Shape2D { pts = pts };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>Centre through the transform; radius scaled by the larger of |scale.x|, |scale.y|.</summary>
        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape2D { c = transform.position, r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    public enum ForceMode2D { Force = 0 }
    public enum CollisionDetectionMode2D { Continuous = 1 }

    /// <summary>Body state, unit mass. AddForce/AddTorque change the velocities by what one physics step (0.02 s)
    /// would, so the effect of a push can be read back.</summary>
    public class Rigidbody2D : Component
    {
        const float Step = 0.02f;
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic, fixedAngle;
        public float gravityScale = 1f;
        public CollisionDetectionMode2D collisionDetectionMode;

        // Plain kinematic step: the body moves by its velocity each frame (no gravity, no collisions).
        void Update()
        {
            if (!isKinematic) transform.position += (Vector3)(velocity * Time.deltaTime);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { if (!isKinematic) velocity += force * Step; }

        /// <summary>Angular velocity in degrees per second; unit inertia.</summary>
        public void AddTorque(float torque) { if (!isKinematic && !fixedAngle) angularVelocity += torque * Step * Mathf.Rad2Deg; }
    }

    public struct JointAngleLimits2D
    {
        public float min, max;
    }

    public class HingeJoint2D : Behaviour
    {
        public JointAngleLimits2D limits;
    }

    /// <summary>Contact details passed to OnCollision*2D; the constructor lets tests build one for the other collider.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);   // all but Ignore Raycast

        /// <summary>Affects only simulated collisions, which don't happen here; queries ignore it, as in Unity.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }

        /// <summary>Enabled colliders of active objects within the layer mask.</summary>
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & layerMask) != 0) yield return c;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        /// <summary>All hits ordered by distance; a ray starting inside a collider hits it at distance 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t; Vector2 n;
                if (!c.WorldShape().Ray(origin, d, out t, out n) || t > distance) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return OverlapPointAll(point, layerMask).FirstOrDefault();
        }

        /// <summary>Colliders containing the point, ordered by increasing z.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask).Where(c => c.WorldShape().Contains(point)).OrderBy(c => c.transform.position.z).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        /// <summary>Colliders touching the circle, ordered by increasing z.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask).Where(c => c.WorldShape().OverlapsCircle(point, radius)).OrderBy(c => c.transform.position.z).ToArray();
        }
    }
}
