// Part of the Unity engine stand-in: 3D physics - Collider, BoxCollider, SphereCollider, Rigidbody, RaycastHit and
// Physics.Raycast/RaycastAll, hit-testing the active, enabled colliders in world space. As in Unity, a ray does not
// hit a collider whose inside holds its origin. No collision response: a non-kinematic Rigidbody only falls with
// gravity (PhysicsWorld steps it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return gameObject == null ? null : gameObject.GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool Live { get { return m_Alive && m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

        // Nearest entry distance of the ray into the collider (the depth of its center when the origin is inside), or false.
        internal virtual bool Intersect(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero; return false;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Live) return false;
            float d; Vector3 n;
            if (!Intersect(ray, maxDistance, out d, out n)) return false;
            hitInfo = new RaycastHit(this, ray.GetPoint(d), n, d);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The box in world space: center, unit axes and half extents (rotation and lossy scale applied).
        void World(out Vector3 c, out Vector3[] axes, out float[] half)
        {
            var t = transform;
            c = t.TransformPoint(center);
            var r = t.rotation;
            var s = t.lossyScale;
            axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            half = new[] { Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f, Mathf.Abs(size.z * s.z) * 0.5f };
        }

        public override Bounds bounds
        {
            get
            {
                World(out var c, out var axes, out var half);
                var e = Vector3.zero;
                for (int i = 0; i < 3; i++)
                    e += new Vector3(Mathf.Abs(axes[i].x), Mathf.Abs(axes[i].y), Mathf.Abs(axes[i].z)) * half[i];
                return new Bounds(c, e * 2f);
            }
        }

        internal override bool Intersect(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            World(out var c, out var axes, out var half);
            if (half[0] <= 0 || half[1] <= 0) return false; // squashed to nothing in the view plane
            Vector3 o = ray.origin, d = ray.direction, p = c - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(axes[i], p), f = Vector3.Dot(axes[i], d);
                if (Mathf.Abs(f) > 1e-9f)
                {
                    float t1 = (e - half[i]) / f, t2 = (e + half[i]) / f;
                    float s1 = -Mathf.Sign(f);
                    if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; }
                    if (t1 > tmin) { tmin = t1; axis = i; sign = s1; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                else if (-e - half[i] > 1e-3f || -e + half[i] < -1e-3f) return false; // a ray along an edge (to rounding) hits
            }
            if (tmax < 0) return false; // behind the origin
            // An origin inside the box still reports a hit, with the normal facing back along the
            // ray, while Unity's raycasts do not detect a collider whose inside holds the origin.
            if (tmin < 0) { tmin = Mathf.Max(0f, Vector3.Dot(p, d)); axis = -1; } // origin inside
            if (tmin > maxDistance) return false;
            distance = tmin;
            normal = axis >= 0 ? axes[axis] * sign : -d;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        float WorldRadius()
        {
            var s = transform.lossyScale;
            return Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
        public override Bounds bounds { get { float r = WorldRadius(); return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r)); } }

        internal override bool Intersect(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            if (r <= 0) return false;
            Vector3 m = ray.origin - c;
            float b = Vector3.Dot(m, ray.direction), cc = Vector3.Dot(m, m) - r * r;
            // A ray starting inside the sphere is reported as a hit at the depth of the center, or
            // 0 once past it, with the normal facing back along the ray; Unity's raycasts report
            // no hit on such a collider.
            if (cc <= 0) // origin inside
            {
                distance = Mathf.Max(0f, -b);
                normal = -ray.direction;
                return distance <= maxDistance;
            }
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0 || t > maxDistance) return false;
            distance = t;
            normal = (ray.GetPoint(t) - c).normalized;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        internal override void Bind(GameObject go) { base.Bind(go); PhysicsWorld.Ensure(go); }
        bool m_Kinematic;
        public bool isKinematic { get { return m_Kinematic; } set { if (value && !m_Kinematic) velocity = Vector3.zero; m_Kinematic = value; } }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }

        // One step: gravity and velocity, no collision response.
        internal void Step(float dt)
        {
            if (m_Kinematic || !gameObject.activeInHierarchy) return;
            var v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + dt * drag);
            velocity = v;
            transform.position += v * dt;
        }
    }

    public struct RaycastHit
    {
        Collider m_Collider; Vector3 m_Point, m_Normal; float m_Distance;
        internal RaycastHit(Collider c, Vector3 point, Vector3 normal, float distance) { m_Collider = c; m_Point = point; m_Normal = normal; m_Distance = distance; }
        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
        public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        // Every hit along the ray within maxDistance, nearest first; at equal distance the later-drawn
        // (later in the hierarchy) object comes first.
        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<KeyValuePair<RaycastHit, int>>();
            int order = 0;
            foreach (var go in PhysicsWorld.DrawOrder())
            {
                order++;
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.m_Components)
                {
                    var col = c as Collider;
                    if (col == null || !col.Live) continue;
                    if (col.isTrigger && !queriesHitTriggers) continue;
                    if (col.Intersect(ray, maxDistance, out var d, out var n))
                        hits.Add(new KeyValuePair<RaycastHit, int>(new RaycastHit(col, ray.GetPoint(d), n, d), order));
                }
            }
            hits.Sort((a, b) => a.Key.distance != b.Key.distance ? a.Key.distance.CompareTo(b.Key.distance) : b.Value.CompareTo(a.Value));
            return hits.ConvertAll(kv => kv.Key);
        }

        public static bool Raycast(Ray ray) { return Raycast(ray, Mathf.Infinity); }
        public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask).Count > 0; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var l = Cast(ray, maxDistance, layerMask);
            hitInfo = l.Count > 0 ? l[0] : new RaycastHit();
            return l.Count > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask).ToArray(); }
    }
}
