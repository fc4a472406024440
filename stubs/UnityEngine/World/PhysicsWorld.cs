// Part of the Unity engine stand-in: the physics step. A hidden GameObject ("[Physics]", made when the first
// Rigidbody or Rigidbody2D appears) carries a MonoBehaviour that each frame moves the bodies (FixedUpdate) and then
// (Update) sends OnTriggerEnter2D/Stay2D/Exit2D for overlapping 2D collider pairs by Unity's rules: one of the two is
// a trigger, at least one is on a simulated non-static Rigidbody2D, and they are not on the same body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        static PhysicsDriver s_Driver;
        static readonly Dictionary<long, KeyValuePair<Collider2D, Collider2D>> s_Contacts = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        internal static void Ensure(GameObject forObject)
        {
            if (s_Driver != null) return;
            var go = new GameObject("[Physics]") { hideFlags = HideFlags.HideAndDontSave };
            s_Driver = go.AddComponent<PhysicsDriver>();
        }

        // Active objects in drawing order: depth first, parents before children, siblings in order.
        internal static List<GameObject> DrawOrder()
        {
            var l = new List<GameObject>();
            foreach (var r in Scene.Roots()) Walk(r.transform, l);
            return l;
        }
        static void Walk(Transform t, List<GameObject> into)
        {
            var go = t.gameObject;
            if (!go.m_ActiveSelf || !go.m_Alive) return;
            into.Add(go);
            foreach (var c in t.m_Children.ToArray()) Walk(c, into);
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (var go in Scene.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray()) if (c.m_Alive && c is T x) yield return x;
            }
        }

        internal static void Step(float dt)
        {
            foreach (var b in Live<Rigidbody2D>()) b.Step(dt);
            foreach (var b in Live<Rigidbody>()) b.Step(dt);
        }

        static bool Moving(Rigidbody2D b) { return b != null && b.simulated && b.bodyType != RigidbodyType2D.Static; }

        internal static void Contacts()
        {
            var cols = new List<Collider2D>();
            foreach (var c in Live<Collider2D>()) if (c.enabled) cols.Add(c);
            var now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
            var bodies = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (var c in cols) bodies[c] = c.attachedRigidbody;
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue; // collision pairs: no game listens for them
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    if (!Moving(ra) && !Moving(rb)) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    if (ra != null && !ra.simulated || rb != null && !rb.simulated) continue;
                    if (!Shapes2D.Overlap(a, b)) continue;
                    now[Key(a, b)] = new KeyValuePair<Collider2D, Collider2D>(a, b);
                }
            foreach (var kv in s_Contacts)
                if (!now.ContainsKey(kv.Key)) Send("OnTriggerExit2D", kv.Value.Key, kv.Value.Value);
            foreach (var kv in now)
                Send(s_Contacts.ContainsKey(kv.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", kv.Value.Key, kv.Value.Value);
            s_Contacts.Clear();
            foreach (var kv in now) s_Contacts[kv.Key] = kv.Value;
        }

        static long Key(Collider2D a, Collider2D b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        static void Send(string message, Collider2D a, Collider2D b)
        {
            Deliver(message, a, b);
            Deliver(message, b, a);
        }

        // To the scripts on the collider's object and, if it differs, on its body's object (disabled scripts too).
        static void Deliver(string message, Collider2D self, Collider2D other)
        {
            if (ReferenceEquals(self, null) || self.gameObject == null || !self.gameObject.m_Alive) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.m_Alive ? self.attachedRigidbody : null;
            if (body != null && !ReferenceEquals(body.gameObject, self.gameObject)) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Alive) Scene.CallMessage(mb, message, other);
        }

        internal static void Reset() { s_Contacts.Clear(); }
    }

    internal sealed class PhysicsDriver : MonoBehaviour
    {
        void FixedUpdate() { PhysicsWorld.Step(Time.deltaTime); }
        void Update() { PhysicsWorld.Contacts(); }
        void OnDestroy() { PhysicsWorld.Reset(); }
    }
}
