// Part of the Unity engine stand-in: assets. Missing art is a blank placeholder of the asked type; a placeholder
// prefab carries the project scripts that the host's prefab table names for its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// A path with no asset never gives null here, unlike Unity's Resources.Load: MakeAsset
        /// builds a placeholder of the asked type, which is cached per type and path. TextAsset and
        /// types that cannot be constructed are the exceptions.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out var o) && o) return o;
            o = MakeAsset(path, type, path);
            s_Cache[key] = o;
            return o;
        }
        /// <summary>
        /// Always an empty array in this stub, whereas Unity returns every asset found under the
        /// path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static Object[] LoadAll(string path) { return new Object[0]; }
        /// <summary>
        /// The asset is loaded before the request is returned. Unity loads it over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { m_Asset = Load<T>(path) }; }
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { m_Asset = Load(path) }; }
        /// <summary>
        /// Does nothing here, while Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object o) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static string RealFile(string path)
        {
            var dir = StandIn.ResourcesDirectory;
            if (dir == null) return null;
            foreach (var ext in new[] { ".txt", ".json", ".bytes", ".csv", "" })
            {
                var f = Path.Combine(dir, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        internal static Object MakeAsset(string path, Type type, string tableKey)
        {
            string name = Path.GetFileName(path ?? "");
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var go = GameObject.CreateRaw(name, true);
                go.m_IsAsset = true;
                go.m_Placeholder = true;
                string key = StandIn.PrefabScripts(tableKey) != null ? tableKey : path;
                var scripts = StandIn.PrefabScripts(key);
                if (scripts != null) foreach (var s in scripts) go.AddComponentRaw(s);
                if (key != null && StandIn.s_Clicks.TryGetValue(key, out var clicks))
                {
                    foreach (var c in clicks) if (c.StartsWith("+")) Layout.Child(go, c.Substring(1));
                    foreach (var c in clicks) if (c.StartsWith("@")) Layout.Field(go, c.Substring(1));
                    foreach (var c in clicks)
                    {
                        if (c.StartsWith("+") || c.StartsWith("@")) continue;
                        int i = c.IndexOf('=');
                        var btn = (PrefabClick)go.transform.Find(c.Substring(0, i)).gameObject.AddComponentRaw(typeof(PrefabClick));
                        btn.method = c.Substring(i + 1);
                    }
                    if (Array.Exists(clicks, c => c.StartsWith("+"))) Layout.Strict(go);
                }
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return go;
            }
            if (type == typeof(TextAsset))
            {
                var f = RealFile(path);
                if (f == null) return null;
                return new TextAsset(File.ReadAllBytes(f)) { name = name };
            }
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(100, 100) { name = name };
            if (type == typeof(AudioClip)) return AudioClip.Blank(name);
            Object o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch { return null; }
            o.name = name;
            return o;
        }
    }

    // A prefab whose layout the table gives ("+path", "+-path" inactive, "++path" another of that name, "+path:Type(field=value;...),Type"): those
    // children are made, and the prefab is then strict (no blank children or components made on demand). A value may
    // set a property too (e.g. "RectTransform(localPosition=200 0 0)"); the path "." is the prefab root.
    internal static class Layout
    {
        internal static void Child(GameObject root, string spec)
        {
            // "++path": one more child of that name beside the one the path finds (a prefab's children may share a name)
            bool again = spec.StartsWith("+");
            if (again) spec = spec.Substring(1);
            bool inactive = spec.StartsWith("-");
            if (inactive) spec = spec.Substring(1);
            int colon = spec.IndexOf(':');
            string path = colon < 0 ? spec : spec.Substring(0, colon);
            var t = path == "." ? root.transform : root.transform.Find(path);
            if (again) t = Placeholder.MakeChild(t.parent, t.name);
            if (inactive) t.gameObject.m_ActiveSelf = false;
            if (colon < 0) return;
            foreach (var comp in Split(spec.Substring(colon + 1)))
            {
                int paren = comp.IndexOf('(');
                string typeName = paren < 0 ? comp : comp.Substring(0, paren);
                var type = FindType(typeName);
                var c = t.gameObject.GetComponentRaw(type) ?? t.gameObject.AddComponentRaw(type);
                if (paren < 0) continue;
                foreach (var kv in comp.Substring(paren + 1, comp.Length - paren - 2).Split(';'))
                {
                    int eq = kv.IndexOf('=');
                    var f = type.GetField(kv.Substring(0, eq));
                    if (f != null) { f.SetValue(c, Value(kv.Substring(eq + 1), f.FieldType)); continue; }
                    var p = type.GetProperty(kv.Substring(0, eq));
                    p.SetValue(c, Value(kv.Substring(eq + 1), p.PropertyType), null);
                }
            }
        }
        // "[script/path:]Type.field=target/path": an editor reference. The target is the object at that path (made
        // if missing), or its component of the field's type (added if missing); "." is the prefab root itself.
        internal static void Field(GameObject root, string spec)
        {
            int eq = spec.IndexOf('=');
            string left = spec.Substring(0, eq), target = spec.Substring(eq + 1);
            int colon = left.IndexOf(':');
            var holder = colon < 0 ? root.transform : root.transform.Find(left.Substring(0, colon));
            string member = colon < 0 ? left : left.Substring(colon + 1);
            int dot = member.LastIndexOf('.');
            var type = FindType(member.Substring(0, dot));
            var script = holder.gameObject.GetComponentRaw(type) ?? holder.gameObject.AddComponentRaw(type);
            var f = type.GetField(member.Substring(dot + 1), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f.FieldType.IsArray)
            {
                // "a|b|c": an array of references
                var paths = target.Split('|');
                var arr = Array.CreateInstance(f.FieldType.GetElementType(), paths.Length);
                for (int i = 0; i < paths.Length; i++) arr.SetValue(Reference(root, paths[i], f.FieldType.GetElementType()), i);
                f.SetValue(script, arr);
            }
            else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
            {
                // "a|b|c": a list of references
                var list = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                foreach (var p in target.Split('|')) list.Add(Reference(root, p, f.FieldType.GetGenericArguments()[0]));
                f.SetValue(script, list);
            }
            else f.SetValue(script, Reference(root, target, f.FieldType));
        }

        static object Reference(GameObject root, string target, Type type)
        {
            var t = target == "." ? root.transform : root.transform.Find(target);
            if (type == typeof(GameObject)) return t.gameObject;
            if (type == typeof(Transform)) return t;
            if (type == typeof(RectTransform)) return t.gameObject.GetComponent<RectTransform>();
            if (type == typeof(Material)) return new Material((Shader)null) { name = target };
            return t.gameObject.GetComponentRaw(type) ?? t.gameObject.AddComponent(type);
        }

        // A plain value; a Vector2/Vector3/Color is written "x y [z [w]]".
        static object Value(string text, Type type)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // "v|v|v": a list of values
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var v in text.Split('|')) list.Add(Value(v, type.GetGenericArguments()[0]));
                return list;
            }
            if (type == typeof(Sprite)) return Sprite.Blank(text);   // "sprite=name": the prefab's sprite, a blank one of that name
            if (type != typeof(Vector2) && type != typeof(Vector3) && type != typeof(Color)) return Convert.ChangeType(text, type, inv);
            var n = Array.ConvertAll(text.Split(' '), x => float.Parse(x, inv));
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
        }

        static IEnumerable<string> Split(string list)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] == '(') depth++; else if (list[i] == ')') depth--;
                else if (list[i] == ',' && depth == 0) { yield return list.Substring(start, i - start); start = i + 1; }
            }
            yield return list.Substring(start);
        }
        static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var ns in new[] { "", "UnityEngine.", "UnityEngine.UI." })
                {
                    var t = a.GetType(ns + name);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
                }
            // a type of an assembly not loaded yet, named with its namespace (e.g. Spine.Unity.SkeletonGraphic)
            var late = name.Contains(".") ? Type.GetType(name + ", " + name.Substring(0, name.IndexOf('.'))) : null;
            if (late != null && typeof(Component).IsAssignableFrom(late)) return late;
            throw new ArgumentException("prefab table: no component type " + name);
        }
        internal static void Strict(GameObject go)
        {
            go.m_Placeholder = false;
            foreach (Transform c in go.transform) Strict(c.gameObject);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
        public Object[] allAssets { get { return new[] { m_Asset }; } }
    }
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>();
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        internal string m_Path;

        public static AssetBundle LoadFromFile(string path)
        {
            string key = Path.GetFullPath(path);
            // No file is read and a missing file is not detected. Unity returns null when the path
            // does not exist.
            if (s_Loaded.TryGetValue(key, out var b) && b) { Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            b = new AssetBundle { m_Path = path, name = Path.GetFileName(path) };
            s_Loaded[key] = b;
            return b;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) }; }
        /// <summary>
        /// The bytes are ignored and an empty bundle named "memory" comes back. Unity builds the
        /// bundle from the data.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] data) { return new AssetBundle { name = "memory" }; }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in new List<AssetBundle>(s_Loaded.Values)) b.Unload(unloadAllObjects); }

        // "<...>/online_prefab" -> "online_prefab": prefab table keys are "<bundle>/<asset>".
        string BundleKey() { return Path.GetFileName((m_Path ?? name).Replace('\\', '/')); }
        public Object LoadAsset(string n) { return LoadAsset(n, typeof(GameObject)); }
        public T LoadAsset<T>(string n) where T : Object { return (T)LoadAsset(n, typeof(T)); }
        public Object LoadAsset(string n, Type type)
        {
            string key = type.FullName + ":" + n;
            if (m_Assets.TryGetValue(key, out var o) && o) return o;
            string shortName = Path.GetFileNameWithoutExtension(n ?? "");
            o = Resources.MakeAsset(shortName, type, BundleKey() + "/" + shortName);
            m_Assets[key] = o;
            return o;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string n) where T : Object { return new AssetBundleRequest { m_Asset = LoadAsset<T>(n) }; }
        public AssetBundleRequest LoadAssetAsync(string n, Type t) { return new AssetBundleRequest { m_Asset = LoadAsset(n, t) }; }
        /// <summary>
        /// Always empty here, unlike Unity, which lists the bundle's contents.
        /// </summary>
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
        public Object[] LoadAllAssets() { return new Object[0]; }
        public string[] GetAllAssetNames() { return new string[0]; }
        /// <summary>
        /// Always true in this stub. Unity answers whether the bundle holds that asset.
        /// </summary>
        public bool Contains(string n) { return true; }
        public void Unload(bool unloadAllLoadedObjects)
        {
            foreach (var kv in new List<KeyValuePair<string, AssetBundle>>(s_Loaded)) if (ReferenceEquals(kv.Value, this)) s_Loaded.Remove(kv.Key);
            // The argument is ignored and assets already loaded from the bundle stay alive. In
            // Unity, passing true destroys them.
            m_Alive = false;
        }
    }
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllDependencies(string b) { return new string[0]; }
        public string[] GetDirectDependencies(string b) { return new string[0]; }
        public Hash128 GetAssetBundleHash(string b) { return new Hash128(); }
    }
    public struct Hash128 { public override string ToString() { return "00000000000000000000000000000000"; } }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text ?? "")) { }
        internal TextAsset(byte[] b) { m_Bytes = b; }
        public string text { get { var s = System.Text.Encoding.UTF8.GetString(m_Bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels(new Color[16]); return t; } }
        public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white; return true; }
        public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); return m_Pixels[y * width + x]; }
        /// <summary>
        /// Samples the nearest pixel only. Unity blends the four surrounding pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int w, int h)
        {
            var r = new Color[w * h];
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] c) { Array.Copy(c, m_Pixels, Math.Min(c.Length, m_Pixels.Length)); }
        public void SetPixels(int x, int y, int w, int h, Color[] c) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, c[j * w + i]); }
        public Color32[] GetPixels32() { var r = new Color32[m_Pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i]; return r; }
        public void SetPixels32(Color32[] c) { for (int i = 0; i < c.Length && i < m_Pixels.Length; i++) m_Pixels[i] = c[i]; }
        /// <summary>
        /// No-op in this stub, whereas Unity uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        /// <summary>
        /// Leaves the pixels unchanged. Unity copies them from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        // A blank stand-in picture: the bytes are kept as they are, the size stays.
        public bool LoadImage(byte[] data) { m_Encoded = data; return data != null; }
        public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }
        byte[] m_Encoded;
        /// <summary>
        /// Returns the bytes last given to LoadImage, or else a fixed short byte array. Unity
        /// encodes the current pixels. The JPG methods below return the same bytes.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Encoded ?? new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }; }
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
        public byte[] EncodeToJPG(int q) { return EncodeToPNG(); }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Nothing is allocated here. Unity creates the GPU resource.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public enum SpriteMeshType { FullRect, Tight }
    public class Sprite : Object
    {
        Texture2D m_Texture; Rect m_Rect; Vector2 m_Pivot;
        internal static Sprite Blank(string n) { var t = new Texture2D(100, 100) { name = n }; var s = Create(t, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)); s.name = n; return s; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture ? texture.name : "" }; }
        /// <summary>
        /// pixelsPerUnit and the other extra arguments are ignored. Every sprite reports 100,
        /// unlike Unity, which keeps the value passed.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot); }
        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return 100f; } }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / 100f, m_Rect.height / 100f, 0)); } }
        /// <summary>
        /// Always zero, even where Unity would carry a nine-slice border.
        /// </summary>
        public Vector4 border { get { return Vector4.zero; } }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get { return 16; } }
        public bool dynamic { get { return true; } }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null in this stub, unlike Unity, which returns null for an unknown shader name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }
        public void SetFloat(string n, float v) { m_Props[n] = v; }
        public void SetFloat(int n, float v) { m_Props[n.ToString()] = v; }
        public float GetFloat(string n) { return m_Props.TryGetValue(n, out var v) && v is float f ? f : 0f; }
        public void SetInt(string n, int v) { m_Props[n] = v; }
        public int GetInt(string n) { return m_Props.TryGetValue(n, out var v) && v is int i ? i : 0; }
        public void SetColor(string n, Color c) { m_Props[n] = c; if (n == "_Color") color = c; }
        public Color GetColor(string n) { return m_Props.TryGetValue(n, out var v) && v is Color c ? c : (n == "_Color" ? color : Color.white); }
        public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
        public Vector4 GetVector(string n) { return m_Props.TryGetValue(n, out var v) && v is Vector4 c ? c : Vector4.zero; }
        public void SetTexture(string n, Texture t) { m_Props[n] = t; if (n == "_MainTex") mainTexture = t; }
        public Texture GetTexture(string n) { return m_Props.TryGetValue(n, out var v) ? v as Texture : null; }
        /// <summary>
        /// True for any name here. Unity answers only for properties the shader defines.
        /// </summary>
        public bool HasProperty(string n) { return true; }
        public void EnableKeyword(string k) { m_Props["kw:" + k] = true; }
        public void DisableKeyword(string k) { m_Props.Remove("kw:" + k); }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    // One orthographic camera: screen point (x, y) is world (x - width/2, y - height/2).
    public class Camera : Behaviour
    {
        internal static Camera s_Main;
        /// <summary>
        /// When no camera is tagged MainCamera, this stub makes one at z = -10 and caches it, while
        /// Unity returns null. Once cached, the camera is returned even if its tag changes.
        /// </summary>
        public static Camera main
        {
            get
            {
                if (s_Main) return s_Main;
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return s_Main = c;
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                go.transform.position = new Vector3(0, 0, -10);
                return s_Main = go.AddComponent<Camera>();
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
        /// <summary>
        /// Defaults differ from Unity's. Here a camera starts orthographic with half the screen
        /// height as its size (e.g. 540 for a 1080-pixel screen), so one world unit is one pixel.
        /// Unity starts perspective with size 5.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = Screen.height / 2f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public void Render() { }

        /// <summary>
        /// Ignores the camera's position, size and projection, unlike Unity. For example, on a
        /// 1920×1080 screen the point (960, 540, 0) maps to world (0, 0, 0) for every camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z - transform.position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }
        public Ray ScreenPointToRay(Vector3 p) { var w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, transform.position.z), Vector3.forward); }
        public Ray ViewportPointToRay(Vector3 p) { return ScreenPointToRay(ViewportToScreenPoint(p)); }
    }
}
