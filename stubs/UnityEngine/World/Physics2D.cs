// Part of the Unity engine stand-in: 2D physics - Collider2D (Box, Circle, Polygon), Rigidbody2D, PhysicsMaterial2D,
// RaycastHit2D and Physics2D.Raycast/RaycastAll. Shapes are taken in world space (the collider's points through its
// transform, projected on x,y). A cast with a zero direction tests the point; otherwise the ray goes along the
// direction and a collider holding the origin is hit at distance 0, as in Unity. No collision response: a dynamic
// body moves by gravity, forces and velocity (PhysicsWorld steps it), and trigger messages are sent by PhysicsWorld.
// World units here are canvas pixels; a body's velocity, mass and gravity are in units of 100 pixels (a sprite's
// default pixels per unit), so Unity's 9.81 gravity makes UI bodies fall at a speed a canvas shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
    public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }

    public sealed class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
        public float bounciness { get; set; }
        public float friction { get; set; } = 0.4f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody { get { return gameObject == null ? null : gameObject.GetComponentInParent<Rigidbody2D>(); } }

        internal bool Live { get { return isActiveAndEnabled; } }

        // The shape in world space: polygons (closed point loops), or a circle.
        internal virtual List<Vector2[]> WorldPaths() { return null; }
        internal virtual bool WorldCircle(out Vector2 center, out float radius) { center = Vector2.zero; radius = 0; return false; }

        internal Vector2 World(Vector2 local) { var p = transform.TransformPoint(new Vector3(local.x, local.y, 0f)); return new Vector2(p.x, p.y); }

        public Bounds bounds
        {
            get
            {
                if (WorldCircle(out var c, out var r)) return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * r, 2 * r, 0));
                var paths = WorldPaths();
                bool first = true; var b = new Bounds(transform.position, Vector3.zero);
                if (paths != null)
                    foreach (var path in paths)
                        foreach (var p in path)
                        {
                            var v = new Vector3(p.x, p.y, transform.position.z);
                            if (first) { b = new Bounds(v, Vector3.zero); first = false; } else b.Encapsulate(v);
                        }
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point) { return Live && Shapes2D.Contains(this, point); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override List<Vector2[]> WorldPaths()
        {
            Vector2 h = size * 0.5f, o = offset;
            return new List<Vector2[]> { new[] { World(o + new Vector2(-h.x, -h.y)), World(o + new Vector2(h.x, -h.y)), World(o + new Vector2(h.x, h.y)), World(o + new Vector2(-h.x, h.y)) } };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool WorldCircle(out Vector2 center, out float r)
        {
            center = World(offset);
            var s = transform.lossyScale;
            r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return true;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> m_Paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        public Vector2[] points
        {
            get { return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; }
            set { if (m_Paths.Count == 0) m_Paths.Add(null); m_Paths[0] = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }
        public int pathCount
        {
            get { return m_Paths.Count; }
            set { value = Math.Max(0, value); while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]); if (m_Paths.Count > value) m_Paths.RemoveRange(value, m_Paths.Count - value); }
        }
        public Vector2[] GetPath(int index)
        {
            if (index < 0 || index >= m_Paths.Count) throw new ArgumentOutOfRangeException("index", "Path " + index + " does not exist.");
            return (Vector2[])m_Paths[index].Clone();
        }
        public void SetPath(int index, Vector2[] points)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index");
            if (index >= m_Paths.Count) pathCount = index + 1;
            m_Paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }
        public int GetTotalPointCount() { int n = 0; foreach (var p in m_Paths) n += p.Length; return n; }

        internal override List<Vector2[]> WorldPaths()
        {
            var l = new List<Vector2[]>();
            foreach (var p in m_Paths)
            {
                var w = new Vector2[p.Length];
                for (int i = 0; i < p.Length; i++) w[i] = World(p[i] + offset);
                l.Add(w);
            }
            return l;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        internal override void Bind(GameObject go) { base.Bind(go); PhysicsWorld.Ensure(go); }

        RigidbodyType2D m_Type = RigidbodyType2D.Dynamic;
        Vector2 m_Force;
        float m_Mass = 1f;
        const float PixelsPerUnit = 100f;

        public RigidbodyType2D bodyType
        {
            get { return m_Type; }
            set
            {
                if (value == m_Type) return;
                // Static and kinematic bodies do not keep a dynamic body's motion.
                if (value != RigidbodyType2D.Dynamic) { velocity = Vector2.zero; angularVelocity = 0f; }
                m_Force = Vector2.zero;
                m_Type = value;
            }
        }
        public bool isKinematic { get { return m_Type == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public bool simulated { get; set; } = true;
        public bool useFullKinematicContacts { get; set; }
        public bool useAutoMass { get; set; }
        public float mass { get { return useAutoMass ? AutoMass() : m_Mass; } set { m_Mass = Mathf.Max(value, 0.0001f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        /// <summary>
        /// This stub stores interpolation, sleepMode and collisionDetectionMode but Step never
        /// reads them. Unity does use them: bodies are not interpolated, never sleep, and have no
        /// continuous detection here.
        /// </summary>
        public RigidbodyInterpolation2D interpolation { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public Vector2 position { get { var p = transform.position; return new Vector2(p.x, p.y); } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

        // Density 1 over the area of the attached colliders (their world bounds).
        float AutoMass()
        {
            float a = 0;
            foreach (var c in gameObject.GetComponentsInChildren<Collider2D>())
            {
                if (!ReferenceEquals(c.attachedRigidbody, this) || !c.enabled) continue;
                var s = c.bounds.size;
                a += c is CircleCollider2D ? Mathf.PI * s.x * s.x / 4f : s.x * s.y;
            }
            return Mathf.Max(a / (PixelsPerUnit * PixelsPerUnit), 0.0001f);
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_Type != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else m_Force += force;
        }
        /// <summary>
        /// Unlike Unity, where MovePosition moves a body during the next physics step, this stub
        /// sets the position at once, as the position setter does, so the move shows before any
        /// FixedUpdate runs.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }

        // One fixed step: forces, gravity, drag, constraints, then velocity moves the transform.
        internal void Step(float dt)
        {
            if (!simulated || m_Type == RigidbodyType2D.Static || !gameObject.activeInHierarchy) return;
            var v = velocity;
            if (m_Type == RigidbodyType2D.Dynamic)
            {
                v += (m_Force / mass + Physics2D.gravity * gravityScale) * dt;
                v *= 1f / (1f + dt * drag);
                angularVelocity *= 1f / (1f + dt * angularDrag);
            }
            m_Force = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0;
            velocity = v;
            if (v != Vector2.zero) transform.position += new Vector3(v.x, v.y, 0f) * dt * PixelsPerUnit;
            if (angularVelocity != 0) transform.Rotate(0f, 0f, angularVelocity * dt, Space.World);
        }
    }

    public struct RaycastHit2D
    {
        Collider2D m_Collider; Vector2 m_Point, m_Normal; float m_Distance, m_Fraction;
        internal RaycastHit2D(Collider2D c, Vector2 point, Vector2 normal, float distance, float fraction) { m_Collider = c; m_Point = point; m_Normal = normal; m_Distance = distance; m_Fraction = fraction; }
        public Collider2D collider { get { return m_Collider; } }
        public Vector2 point { get { return m_Point; } set { m_Point = value; } }
        public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public float fraction { get { return m_Fraction; } set { m_Fraction = value; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
        public Rigidbody2D rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        // Every hit, nearest first; at equal distance the nearer to the camera (smaller z), then the later-drawn object first.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<KeyValuePair<RaycastHit2D, float[]>>();
            bool pointOnly = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = pointOnly ? Vector2.zero : direction.normalized;
            int order = 0;
            foreach (var go in PhysicsWorld.DrawOrder())
            {
                order++;
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.m_Components)
                {
                    var col = c as Collider2D;
                    if (col == null || !col.Live) continue;
                    if (col.isTrigger && !queriesHitTriggers) continue;
                    RaycastHit2D h;
                    if (Shapes2D.Contains(col, origin))
                    {
                        if (!queriesStartInColliders && !pointOnly) continue;
                        h = new RaycastHit2D(col, origin, -dir, 0f, 0f);
                    }
                    else if (pointOnly) continue;
                    else
                    {
                        if (!Shapes2D.Cast(col, origin, dir, distance, out var t, out var n)) continue;
                        h = new RaycastHit2D(col, origin + dir * t, n, t, float.IsInfinity(distance) ? 0f : t / distance);
                    }
                    hits.Add(new KeyValuePair<RaycastHit2D, float[]>(h, new[] { h.distance, go.transform.position.z, -order }));
                }
            }
            hits.Sort((a, b) =>
            {
                for (int i = 0; i < 3; i++) { int r = a.Value[i].CompareTo(b.Value[i]); if (r != 0) return r; }
                return 0;
            });
            return hits.ConvertAll(kv => kv.Key);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var l = Cast(origin, direction, distance, layerMask);
            return l.Count > 0 ? l[0] : new RaycastHit2D();
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Cast(origin, direction, distance, layerMask).ToArray(); }
    }

    // World-space 2D shape tests: point inside (even-odd over all paths, so holes work), ray entry, overlap.
    internal static class Shapes2D
    {
        internal static bool Contains(Collider2D c, Vector2 p)
        {
            if (c.WorldCircle(out var center, out var r)) return (p - center).sqrMagnitude <= r * r;
            var paths = c.WorldPaths();
            if (paths == null) return false;
            bool inside = false;
            foreach (var path in paths)
            {
                int n = path.Length;
                if (n < 3) continue;
                for (int i = 0, j = n - 1; i < n; j = i++)
                {
                    Vector2 a = path[i], b = path[j];
                    if (OnSegment(p, a, b)) return true;
                    if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
                }
            }
            return inside;
        }

        static bool OnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a, ap = p - a;
            float cross = ab.x * ap.y - ab.y * ap.x;
            float len2 = ab.sqrMagnitude;
            if (len2 < 1e-12f) return ap.sqrMagnitude < 1e-8f;
            if (Mathf.Abs(cross) > 1e-4f * Mathf.Sqrt(len2)) return false;
            float t = Vector2.Dot(ap, ab) / len2;
            return t >= 0 && t <= 1;
        }

        // Distance along the (unit) direction to where the ray enters the shape, within maxDistance.
        internal static bool Cast(Collider2D c, Vector2 o, Vector2 d, float maxDistance, out float t, out Vector2 normal)
        {
            t = float.PositiveInfinity; normal = Vector2.zero;
            if (c.WorldCircle(out var center, out var r))
            {
                Vector2 m = o - center;
                float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
                if (disc < 0) return false;
                float tt = -b - Mathf.Sqrt(disc);
                if (tt < 0 || tt > maxDistance) return false;
                t = tt; normal = (o + d * tt - center).normalized;
                return true;
            }
            var paths = c.WorldPaths();
            if (paths == null) return false;
            foreach (var path in paths)
            {
                int n = path.Length;
                if (n < 2) continue;
                for (int i = 0, j = n - 1; i < n; j = i++)
                {
                    if (!RaySegment(o, d, path[j], path[i], out var s)) continue;
                    if (s < t && s <= maxDistance)
                    {
                        t = s;
                        var e = path[i] - path[j];
                        normal = new Vector2(e.y, -e.x).normalized;
                        if (Vector2.Dot(normal, d) > 0) normal = -normal;
                    }
                }
            }
            return !float.IsPositiveInfinity(t);
        }

        static bool RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b, out float t)
        {
            t = 0;
            Vector2 e = b - a;
            float den = d.x * e.y - d.y * e.x;
            if (Mathf.Abs(den) < 1e-12f) return false;
            Vector2 ao = a - o;
            t = (ao.x * e.y - ao.y * e.x) / den;
            float u = (ao.x * d.y - ao.y * d.x) / den;
            return t >= 0 && u >= 0 && u <= 1;
        }

        static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            Vector2 r = p2 - p1, s = q2 - q1;
            float den = r.x * s.y - r.y * s.x;
            if (Mathf.Abs(den) < 1e-12f) return false;
            Vector2 qp = q1 - p1;
            float t = (qp.x * s.y - qp.y * s.x) / den, u = (qp.x * r.y - qp.y * r.x) / den;
            return t >= 0 && t <= 1 && u >= 0 && u <= 1;
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = ab.sqrMagnitude;
            float t = len2 < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2);
            return (p - (a + ab * t)).magnitude;
        }

        internal static bool Overlap(Collider2D x, Collider2D y)
        {
            bool xc = x.WorldCircle(out var cx, out var rx), yc = y.WorldCircle(out var cy, out var ry);
            if (xc && yc) return (cx - cy).sqrMagnitude <= (rx + ry) * (rx + ry);
            if (xc || yc)
            {
                var circle = xc ? x : y; var poly = xc ? y : x;
                Vector2 c = xc ? cx : cy; float r = xc ? rx : ry;
                if (Contains(poly, c)) return true;
                var paths = poly.WorldPaths();
                if (paths == null) return false;
                foreach (var path in paths)
                    for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                        if (SegmentDistance(c, path[j], path[i]) <= r) return true;
                return false;
            }
            var px = x.WorldPaths(); var py = y.WorldPaths();
            if (px == null || py == null) return false;
            foreach (var a in px) foreach (var b in py)
                {
                    if (a.Length == 0 || b.Length == 0) continue;
                    for (int i = 0, j = a.Length - 1; i < a.Length; j = i++)
                        for (int k = 0, l = b.Length - 1; k < b.Length; l = k++)
                            if (SegmentsCross(a[j], a[i], b[l], b[k])) return true;
                    if (Contains(y, a[0]) || Contains(x, b[0])) return true;
                }
            return false;
        }
    }
}
