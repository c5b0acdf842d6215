// Stand-in for UnityEngine.Physics, Collider, BoxCollider, SphereCollider, Rigidbody, RaycastHit, Collision (Unity engine, not available here): rays against box and sphere colliders; bodies hold their values.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// This is always the transform of the hit collider, unlike Unity, which gives the attached
        /// Rigidbody's transform when the collider has one.
        /// </summary>
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // distance along the ray (direction normalized) and the surface normal, or false
        internal virtual bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n) { t = 0f; n = Vector3.zero; return false; }
        /// <summary>
        /// Collider kinds without an override never hit with rays and count as a point at their
        /// transform position for OverlapSphere, unlike Unity, which tests their actual shape.
        /// </summary>
        internal virtual float DistanceTo(Vector3 p) { return Vector3.Distance(p, transform.position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            var b = bounds;
            Vector3 min = b.min, max = b.max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            n = Vector3.zero; t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
                if (t1 > near) { near = t1; axis = i; }
                far = Math.Min(far, t2);
                if (near > far) return false;
            }
            if (near < 0f) return false;   // the ray starts inside
            t = near;
            var nv = Vector3.zero;
            nv[axis] = d[axis] > 0 ? -1f : 1f;
            n = nv;
            return true;
        }
        internal override float DistanceTo(Vector3 p)
        {
            var b = bounds;
            return Vector3.Distance(p, Vector3.Max(b.min, Vector3.Min(b.max, p)));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            var c = transform.TransformPoint(center);
            float r = WorldRadius;
            var oc = o - c;
            float bq = Vector3.Dot(oc, d), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
            t = 0f; n = Vector3.zero;
            if (cq < 0f || disc < 0f) return false;
            t = -bq - (float)Math.Sqrt(disc);
            if (t < 0f) return false;
            n = (o + d * t - c).normalized;
            return true;
        }
        internal override float DistanceTo(Vector3 p) { return Math.Max(0f, Vector3.Distance(p, transform.TransformPoint(center)) - WorldRadius); }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        // Nothing moves bodies here: forces change nothing the code reads.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force) { }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (var go in Engine.AllLive())
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                    foreach (var c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) yield return col;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        /// <summary>
        /// The default mask -1 takes in every layer, including Ignore Raycast, unlike Unity, whose
        /// default Physics.DefaultRaycastLayers leaves that layer out.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            var d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            bool any = false;
            foreach (var c in Colliders(layerMask))
                if (c.Hit(origin, d, out var t, out var n) && t <= best)
                {
                    best = t;
                    any = true;
                    hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                }
            return any;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var l = new List<Collider>();
            foreach (var c in Colliders(layerMask)) if (c.DistanceTo(position) <= radius) l.Add(c);
            return l.ToArray();
        }
    }
}
