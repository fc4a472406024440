// Part of the Unity engine stand-in: Component, Behaviour, MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static bool s_Constructing;
        GameObject m_GameObject;

        public Component() { if (!s_Constructing) m_Alive = false; }
        internal virtual void Bind(GameObject go) { m_GameObject = go; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
        public override string name { get { return m_GameObject == null ? base.name : m_GameObject.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public Component GetComponent(string t) { return gameObject.GetComponent(t); }
        public bool TryGetComponent<T>(out T component) { return gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type t) { return gameObject.GetComponents(t); }
        public void GetComponents<T>(List<T> r) { gameObject.GetComponents(r); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type t) { return gameObject.GetComponentInChildren(t); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> r) { gameObject.GetComponentsInChildren(includeInactive, r); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return gameObject.GetComponentsInChildren(t, includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return gameObject.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string m) { gameObject.SendMessage(m); }
        public void SendMessage(string m, object v) { gameObject.SendMessage(m, v); }
        public void SendMessage(string m, object v, SendMessageOptions o) { gameObject.SendMessage(m, v, o); }
        public void SendMessage(string m, SendMessageOptions o) { gameObject.SendMessage(m, o); }
        public void BroadcastMessage(string m) { gameObject.BroadcastMessage(m); }
        public void BroadcastMessage(string m, object v) { gameObject.BroadcastMessage(m, v); }
        public void BroadcastMessage(string m, object v, SendMessageOptions o) { gameObject.BroadcastMessage(m, v, o); }
        public void BroadcastMessage(string m, SendMessageOptions o) { gameObject.BroadcastMessage(m, o); }
        public void SendMessageUpwards(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(m, v, o); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                bool was = isActiveAndEnabled;
                m_Enabled = value;
                if (this is MonoBehaviour mb && was != isActiveAndEnabled) Scene.EnabledChanged(mb, !was);
            }
        }
        public bool isActiveAndEnabled { get { return m_Alive && m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnabledCalled;
        internal int m_EnabledFrame = -1;
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled && !(m_Alive && gameObject.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Scene.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Coroutines.Start(this, e, methodName);
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.Has(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.Has(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_End;
        public WaitForSecondsRealtime(float time) { m_End = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_End; } }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        Func<bool> m_P; public WaitUntil(Func<bool> predicate) { m_P = predicate; }
        public override bool keepWaiting { get { return !m_P(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        Func<bool> m_P; public WaitWhile(Func<bool> predicate) { m_P = predicate; }
        public override bool keepWaiting { get { return m_P(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; } = true;
        /// <summary>
        /// Progress here is only 0 or 1, read from isDone, while Unity reports the fraction done
        /// while the operation runs.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// A handler added here runs at once, even when isDone is false, and is never stored, so
        /// removing it does nothing; Unity keeps the handler and calls it when the operation
        /// completes, and calls it at once only if the operation has already completed.
        /// </summary>
        public event Action<AsyncOperation> completed { add { value(this); } remove { } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal IEnumerator m_Root;
        internal string m_Method;
        internal bool m_Done;
        // what it waits on
        internal float m_WakeTime = -1f;
        internal bool m_EndOfFrame;
        internal Func<bool> m_Until;
        internal Coroutine m_WaitFor;
        internal int m_StartFrame;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e, string method)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = e, m_Method = method, m_StartFrame = Time.frameCount };
            c.m_Stack.Push(e);
            s_All.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine until it yields something to wait on.
        internal static void Step(Coroutine c)
        {
            c.m_WakeTime = -1f; c.m_EndOfFrame = false; c.m_Until = null; c.m_WaitFor = null;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { Finish(c); return; }
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y == null) return;
                if (y is WaitForSeconds w) { c.m_WakeTime = Time.time + w.m_Seconds; return; }
                if (y is WaitForEndOfFrame) { c.m_EndOfFrame = true; return; }
                // WaitForFixedUpdate sets no wait state in this stub, so the coroutine resumes on
                // the next non-end-of-frame tick like a null yield, whereas Unity resumes it after
                // the next FixedUpdate step.
                if (y is WaitForFixedUpdate) return;
                if (y is Coroutine other) { if (!other.m_Done) { c.m_WaitFor = other; return; } continue; }
                if (y is AsyncOperation op) { if (!op.isDone) { c.m_Until = () => op.isDone; return; } continue; }
                if (y is CustomYieldInstruction cy) { if (cy.keepWaiting) { c.m_Until = () => !cy.keepWaiting; return; } continue; }
                if (y is IEnumerator sub) { c.m_Stack.Push(sub); continue; }
                return; // any other value: wait one frame
            }
        }

        static void Finish(Coroutine c) { c.m_Done = true; c.m_Stack.Clear(); s_All.Remove(c); }

        internal static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.m_Done) return false;
            if (c.m_EndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (c.m_StartFrame == Time.frameCount && c.m_WakeTime < 0 && c.m_Until == null && c.m_WaitFor == null) return false;
            if (c.m_WakeTime >= 0) return Time.time >= c.m_WakeTime - 1e-5f;
            if (c.m_Until != null) return c.m_Until();
            if (c.m_WaitFor != null) return c.m_WaitFor.m_Done;
            return true;
        }

        internal static void Tick(bool endOfFrame)
        {
            foreach (var c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                var o = c.m_Owner;
                if (!o.m_Alive || o.gameObject == null || !o.gameObject.activeInHierarchy) { if (!o.m_Alive || o.gameObject == null || !o.gameObject.activeInHierarchy) Finish(c); continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, object key)
        {
            foreach (var c in s_All.ToArray())
                if (c.m_Owner == (object)owner && (ReferenceEquals(c, key) || ReferenceEquals(c.m_Root, key) || (key is string s && c.m_Method == s)))
                    Finish(c);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in s_All.ToArray()) if (ReferenceEquals(c.m_Owner, owner)) Finish(c);
        }
        internal static void Clear() { s_All.Clear(); }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour mb; public string method; public float at; public float repeat; }
        static readonly List<Entry> s_List = new List<Entry>();
        internal static void Add(MonoBehaviour mb, string m, float t, float repeat) { s_List.Add(new Entry { mb = mb, method = m, at = Time.time + t, repeat = repeat }); }
        internal static void Cancel(MonoBehaviour mb, string m) { s_List.RemoveAll(e => ReferenceEquals(e.mb, mb) && (m == null || e.method == m)); }
        internal static bool Has(MonoBehaviour mb, string m) { return s_List.Exists(e => ReferenceEquals(e.mb, mb) && (m == null || e.method == m)); }
        internal static void Tick()
        {
            foreach (var e in s_List.ToArray())
            {
                if (!e.mb.m_Alive) { s_List.Remove(e); continue; }
                if (Time.time < e.at - 1e-5f || !e.mb.isActiveAndEnabled && e.repeat >= 0) continue;
                if (!s_List.Contains(e)) continue;
                if (e.repeat > 0) e.at += e.repeat; else s_List.Remove(e);
                Scene.CallMessage(e.mb, e.method, null);
            }
        }
        internal static void Clear() { s_List.Clear(); }
    }
}
