// Part of the Unity engine stand-in: GameObject, with the lenient placeholder behaviour of DESIGN.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        // A blank placeholder (asset or its clone): Find/GetChild of a missing path and GetComponent<T> of a missing T create blanks.
        internal bool m_Placeholder;
        internal bool m_IsAsset;
        internal bool m_InScene;
        Transform m_Transform;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Init(name, rect);
            Scene.Attach(this);
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        GameObject(bool raw) { }

        void Init(string n, bool rect)
        {
            name = n;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.Bind(this);
            m_Components.Add(m_Transform);
        }

        internal static GameObject CreateRaw(string name, bool rect)
        {
            var go = new GameObject(true);
            go.Init(name, rect);
            return go;
        }

        internal void ReplaceTransform(Transform nt)
        {
            var old = m_Transform;
            Transform.CopyLocal(old, nt);
            nt.Bind(this);
            int i = m_Components.IndexOf(old);
            m_Components[i] = nt;
            m_Transform = nt;
            var p = old.m_Parent;
            if (p != null) { int idx = p.m_Children.IndexOf(old); p.m_Children[idx] = nt; nt.m_Parent = p; }
            foreach (var c in old.m_Children) { c.m_Parent = nt; nt.m_Children.Add(c); }
            old.m_Children.Clear();
            old.m_Alive = false;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || !m_Alive) return false;
                var p = m_Transform.m_Parent;
                return p == null ? m_InScene : p.gameObject.activeInHierarchy;
            }
        }
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }
        public bool CompareTag(string t) { return m_Tag == t; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Scene.ActivationChanged(this, now);
        }

        // components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (!m_Alive) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed.");
            if (t == typeof(Transform)) return null;
            if (t == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return null;
                ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && GetComponentRaw(rt) == null) AddComponent(rt);
            var c = AddComponentRaw(t);
            Scene.ComponentAdded(c);
            return c;
        }

        internal Component AddComponentRaw(Type t)
        {
            if (t.IsAbstract || t.IsInterface) throw new ArgumentException("Cannot add component of abstract type " + t.Name);
            Component c;
            Component.s_Constructing = true;
            try { c = (Component)Activator.CreateInstance(t, true); }
            catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
            finally { Component.s_Constructing = false; }
            c.Bind(this);
            m_Components.Add(c);
            return c;
        }

        internal Component GetComponentRaw(Type t)
        {
            foreach (var c in m_Components) if (c.m_Alive && t.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            var c = GetComponentRaw(t);
            if (c == null && m_Placeholder && m_Alive && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                c = AddComponent(t);
            if (c == null && m_Placeholder && t == typeof(RectTransform)) c = AddComponent(t);
            return c;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if (c.m_Alive && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = (T)(object)GetComponentRaw(typeof(T)); return component != null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Components) if (c.m_Alive && c is T x) l.Add(x); return l.ToArray(); }
        public Component[] GetComponents(Type t) { var l = new List<Component>(); foreach (var c in m_Components) if (c.m_Alive && t.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }
        public void GetComponents<T>(List<T> result) { result.Clear(); result.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var a = GetComponentsInChildren<T>(includeInactive);
            if (a.Length > 0) return a[0];
            // A placeholder lacks the prefab's child holding T: a blank child named after T gives one.
            var t = typeof(T);
            if (!m_Alive || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return default(T);
            // Only engine and plug-in parts are made up; the project's own scripts are found where its code put them.
            if (t.Assembly != typeof(GameObject).Assembly && t.Namespace != "Spine.Unity" && t.Namespace != "Spine") return default(T);
            if (m_Placeholder) return (T)(object)Placeholder.MakeChild(transform, t.Name).gameObject.GetComponent(t);
            // A code-made object holding a placeholder: that placeholder stands for the part holding T.
            var ph = FirstPlaceholder(transform, includeInactive);
            return ph == null ? default(T) : (T)(object)ph.GetComponent(t);
        }
        static GameObject FirstPlaceholder(Transform t, bool includeInactive)
        {
            foreach (var c in t.m_Children)
            {
                if (!includeInactive && !c.gameObject.m_ActiveSelf) continue;
                if (c.gameObject.m_Placeholder) return c.gameObject;
                var d = FirstPlaceholder(c, includeInactive);
                if (d != null) return d;
            }
            return null;
        }
        public Component GetComponentInChildren(Type t) { var a = GetComponentsInChildren(t, false); return a.Length > 0 ? a[0] : null; }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(this, includeInactive, c => { if (c is T x) l.Add(x); });
            return l.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            var l = new List<Component>();
            Collect(this, includeInactive, c => { if (t.IsInstanceOfType(c)) l.Add(c); });
            return l.ToArray();
        }
        static void Collect(GameObject go, bool inactive, Action<Component> f)
        {
            if (!inactive && !go.activeInHierarchy && !go.m_IsAsset) return;
            foreach (var c in go.m_Components.ToArray()) if (c.m_Alive) f(c);
            foreach (var ch in go.transform.m_Children.ToArray()) Collect(ch.gameObject, inactive, f);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                // Inactive parents are searched too, unlike Unity's GetComponentInParent<T>(),
                // which skips components on inactive objects.
                var c = t.gameObject.GetComponentRaw(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>();
            // includeInactive is ignored and inactive parents always count, unlike Unity, which
            // leaves them out when it is false.
            for (var t = m_Transform; t != null; t = t.m_Parent) l.AddRange(t.gameObject.GetComponents<T>());
            return l.ToArray();
        }

        // messages
        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb && c.m_Alive) found |= Scene.CallMessage(mb, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
        public void BroadcastMessage(string method, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so no error is logged when nothing receives the
            // call, unlike Unity with RequireReceiver.
            SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            foreach (var ch in m_Transform.m_Children.ToArray()) ch.gameObject.BroadcastMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so no error is logged when nothing receives the
            // call, unlike Unity with RequireReceiver.
            for (var t = m_Transform; t != null; t = t.m_Parent) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        // finding
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string first = path.Substring(0, i), rest = path.Substring(i + 1);
                foreach (var r in Scene.Roots())
                    if (r.name == first && r.activeInHierarchy)
                    {
                        var t = r.transform.FindActive(rest);
                        if (t != null) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in Scene.AllGameObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Scene.AllGameObjects()) if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var go in Scene.AllGameObjects()) if (go.m_Tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Every shape but Sphere gets a BoxCollider, and no MeshFilter is added, unlike Unity,
            // which gives capsules and cylinders a CapsuleCollider and planes and quads a
            // MeshCollider.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>(); else go.AddComponent<BoxCollider>();
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }
    public class UnityException : Exception { public UnityException() { } public UnityException(string m) : base(m) { } }
}
