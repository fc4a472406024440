// Part of the Unity engine stand-in: Time, Debug, Application, PlayerPrefs, Screen, Input, Camera,
// SceneManagement, and StandIn - the hooks through which the host does the engine's part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // The host's handle on the engine: frames, pointer, prefab table, folders, reset.
    public static class StandIn
    {
        public const float FrameStep = 1f / 30f;
        public static GameObject PointerTarget;
        internal static readonly Dictionary<string, Type[]> s_Prefabs = new Dictionary<string, Type[]>(StringComparer.OrdinalIgnoreCase);
        static string s_Root;

        // The run directory: persistentDataPath, streamingAssetsPath and dataPath are folders under it.
        public static string RunDirectory
        {
            get { if (s_Root == null) RunDirectory = Path.Combine(Directory.GetCurrentDirectory(), "run"); return s_Root; }
            set { s_Root = Path.GetFullPath(value); foreach (var d in new[] { "persistent", "streaming", "data" }) Directory.CreateDirectory(Path.Combine(s_Root, d)); PlayerPrefs.Load(); }
        }
        // Folder of real resources (text data that ships with the game); missing assets are blank placeholders.
        public static string ResourcesDirectory;

        // Scene data kept from the prefabs: which project scripts a prefab path carries.
        public static void RegisterPrefab(string path, params Type[] scripts) { s_Prefabs[path] = scripts; }
        // The prefab's editor-wired button callbacks: "child/path=Method" (the method is found on the nearest script above).
        public static void RegisterPrefab(string path, Type[] scripts, params string[] clicks) { s_Prefabs[path] = scripts; s_Clicks[path] = clicks; }
        internal static readonly Dictionary<string, string[]> s_Clicks = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        internal static Type[] PrefabScripts(string path)
        {
            if (path == null) return null;
            if (s_Prefabs.TryGetValue(path, out var t)) return t;
            return null;
        }

        public static void Step() { Scene.Frame(); }
        // Engine time runs at most RealSpeedup times faster than the wall clock, so real replies (HTTP) can arrive.
        public const float RealSpeedup = 20f;
        public static void Run(float seconds)
        {
            int n = Mathf.Max(1, Mathf.CeilToInt(seconds / FrameStep - 1e-4f));
            var watch = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < n && !Application.s_Quit; i++)
            {
                Step();
                while (watch.Elapsed.TotalSeconds < (i + 1) * FrameStep / RealSpeedup) System.Threading.Thread.Sleep(1);
            }
        }
        public static void RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!done() && Time.time < end && !Application.s_Quit) Run(FrameStep);
        }
        public static IList<GameObject> Roots() { return Scene.Roots(); }
        public static bool QuitRequested { get { return Application.s_Quit; } }

        public static void SetPointer(Vector2 screen, bool pressed) { Input.s_MousePos = new Vector3(screen.x, screen.y, 0); Input.SetButton(pressed); }

        // Drops every object and engine state, for a fresh start in the same process.
        public static void Reset()
        {
            Scene.Clear();
            Resources.s_Cache.Clear();
            AssetBundle.s_Loaded.Clear();
            Input.Clear();
            PointerTarget = null;
            Application.s_Quit = false;
            Time.Reset();
            Camera.s_Main = null;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// deltaTime is a fixed 1/30 s times timeScale on every frame, unlike Unity, where it is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return StandIn.FrameStep * timeScale; } }
        public static float unscaledDeltaTime { get { return StandIn.FrameStep; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = StandIn.FrameStep;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float fixedTime { get { return time; } }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += StandIn.FrameStep; }
        internal static void Reset() { timeScale = 1f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static event Action<string> Printed;
        static void Print(string s) { Console.WriteLine(s); Printed?.Invoke(s); }
        public static void Log(object m) { Print(Str(m)); }
        public static void Log(object m, Object ctx) { Log(m); }
        public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
        public static void LogWarning(object m) { Print("[Warning] " + Str(m)); }
        public static void LogWarning(object m, Object ctx) { LogWarning(m); }
        public static void LogWarningFormat(string f, params object[] a) { LogWarning(string.Format(f, a)); }
        public static void LogError(object m) { Print("[Error] " + Str(m)); }
        public static void LogError(object m, Object ctx) { LogError(m); }
        public static void LogErrorFormat(string f, params object[] a) { LogError(string.Format(f, a)); }
        public static void LogException(Exception e) { Print("[Exception] " + e); }
        public static void LogException(Exception e, Object ctx) { LogException(e); }
        public static void Assert(bool c) { if (!c) LogError("Assertion failed"); }
        public static void Assert(bool c, object m) { if (!c) LogError("Assertion failed: " + m); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c, float t) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    // Android's Java bridge: there is no Java VM here (Application.platform is never Android), so making one throws
    // as Unity does off Android.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject: no Java VM on this platform (" + className + ")"); }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Application
    {
        internal static bool s_Quit;
        public static string persistentDataPath { get { return Path.Combine(StandIn.RunDirectory, "persistent"); } }
        public static string streamingAssetsPath { get { return Path.Combine(StandIn.RunDirectory, "streaming"); } }
        public static string dataPath { get { return Path.Combine(StandIn.RunDirectory, "data"); } }
        /// <summary>
        /// This stub returns the persistent folder as the temporary cache, unlike Unity, which
        /// gives a separate cache folder.
        /// </summary>
        public static string temporaryCachePath { get { return persistentDataPath; } }
        // A desktop player: native phone calls take their non-phone branch.
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get { return "com.example.game"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "Example"; } }
        public static string unityVersion { get { return "2018.4.0f1"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Quit only sets the flag that Run and RunUntil stop on, and logs a line, unlike Unity,
        /// where the player shuts down.
        /// </summary>
        public static void Quit() { s_Quit = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// OpenURL only logs the address, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>
        /// Handlers added here are dropped and never called, unlike Unity, which passes every log
        /// message to them.
        /// </summary>
        public static event LogCallback logMessageReceived { add { } remove { } }
    }

    // Persisted to a file under persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Data = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        internal static void Load()
        {
            s_Data = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('\t');
                if (i > 0) s_Data[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in s_Data) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
            File.WriteAllLines(FilePath, lines.ToArray());
        }
        /// <summary>
        /// Every set writes the whole file at once, unlike Unity, which writes PlayerPrefs to disk
        /// on Save or on quit.
        /// </summary>
        static void Set(string k, string v) { s_Data[k] = v; Save(); }
        public static void SetInt(string k, int v) { Set(k, "i" + v); }
        public static void SetFloat(string k, float v) { Set(k, "f" + v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string k, string v) { Set(k, "s" + v); }
        public static int GetInt(string k) { return GetInt(k, 0); }
        public static int GetInt(string k, int d) { return s_Data.TryGetValue(k, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : d; }
        public static float GetFloat(string k) { return GetFloat(k, 0); }
        public static float GetFloat(string k, float d) { return s_Data.TryGetValue(k, out var v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : d; }
        public static string GetString(string k) { return GetString(k, ""); }
        public static string GetString(string k, string d) { return s_Data.TryGetValue(k, out var v) && v[0] == 's' ? v.Substring(1) : d; }
        public static bool HasKey(string k) { return s_Data.ContainsKey(k); }
        public static void DeleteKey(string k) { s_Data.Remove(k); Save(); }
        public static void DeleteAll() { s_Data.Clear(); Save(); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public struct Resolution { public int width; public int height; public int refreshRate; }

    // The game's design size.
    public static class Screen
    {
        public static int width { get { return 1423; } }
        public static int height { get { return 800; } }
        public static float dpi { get { return 160; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        /// <summary>
        /// SetResolution is ignored, so width and height stay at the design size, unlike Unity,
        /// where it changes the resolution.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 rawPosition { get { return position; } }
    }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319, Mouse0 = 323, Mouse1, Mouse2 }

    // Pointer state set by the host each frame; touches mirror the left button.
    public static class Input
    {
        internal static Vector3 s_MousePos, s_LastPos;
        static bool s_Down, s_Pressed, s_Up;
        static int s_ChangeFrame = -1;
        public static bool multiTouchEnabled { get; set; }
        public static bool touchSupported { get { return false; } }
        public static Vector3 mousePosition { get { return s_MousePos; } }
        internal static void SetButton(bool pressed)
        {
            if (pressed != s_Pressed) { s_ChangeFrame = Time.frameCount + 1; s_Down = pressed; s_Up = !pressed; }
            s_Pressed = pressed;
        }
        internal static void Clear() { s_Pressed = s_Down = s_Up = false; s_ChangeFrame = -1; }
        static bool Fresh { get { return Time.frameCount == s_ChangeFrame; } }
        public static bool GetMouseButton(int b) { return b == 0 && (s_Pressed || (Fresh && s_Down)); }
        public static bool GetMouseButtonDown(int b) { return b == 0 && Fresh && s_Down; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && Fresh && s_Up; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int i) { throw new ArgumentException("Index out of bounds."); }
        /// <summary>
        /// Keys always read as not pressed in this stub, unlike Unity, which reports the keyboard.
        /// </summary>
        public static bool GetKey(KeyCode k) { return false; }
        public static bool GetKeyDown(KeyCode k) { return false; }
        public static bool GetKeyUp(KeyCode k) { return false; }
        public static bool GetKeyDown(string k) { return false; }
        public static bool anyKey { get { return s_Pressed; } }
        public static bool anyKeyDown { get { return GetMouseButtonDown(0); } }
        public static float GetAxis(string n) { return 0; }
        public static float GetAxisRaw(string n) { return 0; }
        public static bool GetButtonDown(string n) { return false; }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return "Main"; } }
        public int buildIndex { get { return 0; } }
        public bool isLoaded { get { return true; } }
        public GameObject[] GetRootGameObjects() { return UnityEngine.Scene.Roots().ToArray(); }
    }
    public enum LoadSceneMode { Single, Additive }
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(); }
        /// <summary>
        /// LoadScene only logs the name and leaves every object in place, unlike Unity, which
        /// replaces the scene's objects.
        /// </summary>
        public static void LoadScene(string name) { Debug.Log("SceneManager.LoadScene " + name); }
        public static void LoadScene(int index) { Debug.Log("SceneManager.LoadScene " + index); }
        public static void LoadScene(string name, LoadSceneMode m) { LoadScene(name); }
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation(); }
    }
}

namespace UnityEngine.Assertions
{
    // Named by a `using` in the files; nothing in it is called.
    public static class Assert { }
}
