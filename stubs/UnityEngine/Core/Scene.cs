// Part of the Unity engine stand-in: the object registry and the frame loop (Awake/OnEnable/Start/Update/LateUpdate,
// coroutines, Invoke, OnDisable/OnDestroy, Destroy at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_Delayed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static IEnumerable<GameObject> AllGameObjects() { return s_Objects.ToArray(); }
        internal static List<GameObject> Roots()
        {
            var l = new List<GameObject>();
            foreach (var g in s_Objects) if (g.transform.m_Parent == null) l.Add(g);
            return l;
        }
        internal static int RootIndex(GameObject go) { return Roots().IndexOf(go); }
        internal static IEnumerable<Object> AllObjects(Type t)
        {
            foreach (var g in s_Objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.m_Components.ToArray()) if (c.m_Alive && t.IsInstanceOfType(c)) yield return c;
            }
        }

        // A new root object (new GameObject, or an instantiated tree) joins the scene.
        internal static void Attach(GameObject root)
        {
            var all = new List<GameObject>();
            Walk(root, all);
            foreach (var g in all) { g.m_InScene = true; g.m_IsAsset = false; if (!s_Objects.Contains(g)) s_Objects.Add(g); }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !s_Behaviours.Contains(mb)) s_Behaviours.Add(mb);
            if (root.activeInHierarchy) Activate(all);
        }

        internal static void Walk(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (var c in g.transform.m_Children.ToArray()) Walk(c.gameObject, into);
        }

        internal static void Register(GameObject g) { g.m_InScene = true; if (!s_Objects.Contains(g)) s_Objects.Add(g); }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.m_IsAsset) return;
            s_Behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Alive) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake", null);
            }
            if (mb.m_Alive && mb.enabled && !mb.m_EnabledCalled && mb.gameObject.activeInHierarchy)
            {
                mb.m_EnabledCalled = true;
                mb.m_EnabledFrame = Time.frameCount;
                CallMessage(mb, "OnEnable", null);
            }
        }

        static void Activate(List<GameObject> all)
        {
            var mbs = new List<MonoBehaviour>();
            foreach (var g in all)
                if (g.activeInHierarchy)
                    foreach (var c in g.m_Components.ToArray()) if (c is MonoBehaviour mb) mbs.Add(mb);
            foreach (var mb in mbs) if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Deactivate(List<GameObject> all)
        {
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_EnabledCalled)
                    {
                        mb.m_EnabledCalled = false;
                        Coroutines.StopAll(mb);
                        CallMessage(mb, "OnDisable", null);
                    }
        }

        internal static void ActivationChanged(GameObject go, bool now)
        {
            var all = new List<GameObject>();
            Walk(go, all);
            if (now) Activate(all); else Deactivate(all);
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            var p = go.transform.m_Parent;
            if (p != null && p.gameObject.m_IsAsset != go.m_IsAsset && !go.m_IsAsset) { }
            bool now = go.activeInHierarchy;
            if (now != wasActive) ActivationChanged(go, now);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool now)
        {
            // A behaviour that was never awoken goes through Wake, which calls Awake without
            // checking activeInHierarchy, so enabling it on an inactive GameObject runs Awake
            // here; Unity waits until the GameObject becomes active.
            if (now) { if (!mb.m_Awoken) Wake(mb); else if (!mb.m_EnabledCalled) { mb.m_EnabledCalled = true; mb.m_EnabledFrame = Time.frameCount; CallMessage(mb, "OnEnable", null); } }
            else if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; CallMessage(mb, "OnDisable", null); }
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out var m)) return m;
                for (var x = t; x != null && m == null; x = x.BaseType)
                    foreach (var mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; if (mi.GetParameters().Length == 0) break; }
                s_Methods[key] = m;
                return m;
            }
        }

        // Calls a message by name (private too); an IEnumerator result runs as a coroutine.
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object r = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator e && mb.m_Alive && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e, name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        internal static void QueueDestroy(Object o) { if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o); }
        internal static void DelayDestroy(Object o, float at) { s_Delayed.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Walk(go, all);
                if (go.activeInHierarchy) Deactivate(all);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken) CallMessage(mb, "OnDestroy", null);
                go.transform.SetParentRaw(null);
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components) { c.m_Alive = false; if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); s_Behaviours.Remove(mb); } }
                    g.m_Alive = false;
                    s_Objects.Remove(g);
                }
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; CallMessage(mb, "OnDisable", null); }
                    if (mb.m_Awoken) CallMessage(mb, "OnDestroy", null);
                    Coroutines.StopAll(mb); Invokes.Cancel(mb, null); s_Behaviours.Remove(mb);
                }
                c.m_Alive = false;
                c.gameObject?.m_Components.Remove(c);
            }
            else o.m_Alive = false;
        }

        static void Safe(MonoBehaviour mb, string msg) { CallMessage(mb, msg, null); }

        internal static void Frame()
        {
            Time.Advance();
            var snap = s_Behaviours.ToArray();
            foreach (var mb in snap)
                if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled) { mb.m_Started = true; Safe(mb, "Start"); }
            // A behaviour enabled during this frame's updates gets its first update next frame.
            foreach (var mb in snap)
                if (mb.m_Started && mb.isActiveAndEnabled && mb.m_EnabledFrame < Time.frameCount) { Safe(mb, "FixedUpdate"); }
            foreach (var mb in snap)
                if (mb.m_Started && mb.isActiveAndEnabled && mb.m_EnabledFrame < Time.frameCount) Safe(mb, "Update");
            Invokes.Tick();
            Coroutines.Tick(false);
            foreach (var mb in snap)
                if (mb.m_Started && mb.isActiveAndEnabled && mb.m_EnabledFrame < Time.frameCount) Safe(mb, "LateUpdate");
            Coroutines.Tick(true);
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            foreach (var kv in s_Delayed.ToArray())
                if (Time.time >= kv.Value) { s_Delayed.Remove(kv); QueueDestroy(kv.Key); }
            while (s_DestroyQueue.Count > 0)
            {
                var o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void Clear()
        {
            foreach (var g in Roots()) DestroyNow(g);
            s_Objects.Clear(); s_Behaviours.Clear(); s_DestroyQueue.Clear(); s_Delayed.Clear();
            Coroutines.Clear(); Invokes.Clear();
        }
    }

    internal static class Placeholder
    {
        internal static Transform MakeChild(Transform parent, string name)
        {
            var go = GameObject.CreateRaw(name, true);
            go.m_Placeholder = true;
            go.m_IsAsset = parent.gameObject.m_IsAsset;
            go.transform.SetParentRaw(parent);
            if (!go.m_IsAsset) Scene.Register(go);
            return go.transform;
        }
    }
}
