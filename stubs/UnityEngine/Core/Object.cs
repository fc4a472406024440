// Part of the Unity engine stand-in: UnityEngine.Object with Unity's "fake null", Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId = 1;
        readonly int m_id = s_nextId++;
        internal bool m_Alive = true;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_id; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { if (other is Object o) return this == o; return other == null && !m_Alive; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.m_Alive; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0f) Scene.QueueDestroy(obj);
            else Scene.DelayDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Scene.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, and any object goes to DestroyNow; Unity
        /// refuses to destroy an asset with DestroyImmediate unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        /// <summary>
        /// The body is empty in this stub, so the target gets no special treatment; Unity keeps
        /// such an object alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, new Pose(position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, new Pose(position, rotation)); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Clone(original, parent, worldPositionStays, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, new Pose(position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, new Pose(position, rotation)); }

        internal class Pose { public Vector3 p; public Quaternion r; public Pose(Vector3 p, Quaternion r) { this.p = p; this.r = r; } }

        static Object Clone(Object original, Transform parent, bool worldStays, Pose pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // A clone of an object that is neither a GameObject nor a Component gets every
                // instance field of the original, including readonly and non-serialized ones, and
                // its references are not remapped; Unity clones only the serialized data.
                CopyFields(original, copy, null, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, kv.Key.GetType().Assembly == typeof(Object).Assembly);
            Transform t = clone.transform;
            if (pose != null) { t.SetParent(parent, false); t.position = pose.p; t.rotation = pose.r; }
            else if (parent != null) t.SetParent(parent, worldStays);
            Scene.Attach(clone);
            if (original is Component) return map[original];
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = GameObject.CreateRaw(src.name, src.transform is RectTransform);
            go.m_Placeholder = src.m_Placeholder;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform.CopyLocal(src.transform, go.transform);
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var nc = go.AddComponentRaw(c.GetType());
                map[c] = nc;
            }
            foreach (var ch in src.transform.m_Children)
            {
                var cgo = CloneTree(ch.gameObject, map);
                cgo.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] FieldsOf(Type t, bool all)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(t, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type x = t; x != null && x != typeof(Component) && x != typeof(Object); x = x.BaseType)
                    foreach (var fi in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (fi.IsInitOnly && !all) continue;
                        bool ser = all || (fi.IsPublic && !fi.IsDefined(typeof(NonSerializedAttribute), false)) || fi.IsDefined(typeof(SerializeField), false);
                        if (ser) list.Add(fi);
                    }
                f = list.ToArray();
                s_Fields[t] = f;
                return f;
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
        {
            foreach (var f in FieldsOf(src.GetType(), all))
            {
                if (!all && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue; // not serialized: keeps its initial value
                object v = f.GetValue(src);
                f.SetValue(dst, Remap(v, map, all));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map, bool engine)
        {
            if (v == null || map == null) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
            if (engine) return v;
            if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map, engine), i);
                return na;
            }
            if (v is Array a2) return a2.Clone();
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) nl.Add(Remap(e, map, engine));
                return nl;
            }
            // A field that holds any other class instance, such as a [Serializable] class or a
            // Dictionary, comes back as the same reference, so the original and the clone share
            // it; Unity gives the clone its own copy of a serializable class and does not carry a
            // Dictionary over at all.
            return v;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t)
        {
            foreach (var o in Scene.AllObjects(t)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var o in Scene.AllObjects(typeof(T))) l.Add((T)o);
            return l.ToArray();
        }
        public static Object[] FindObjectsOfType(Type t) { return new List<Object>(Scene.AllObjects(t)).ToArray(); }
    }

    // Attributes the scripts carry; the stand-in reads RequireComponent and SerializeField.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } public AddComponentMenu(string m, int o) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string n) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute() { } }
}
