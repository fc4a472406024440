/*
 * Runs the game without a player from typed commands. Boot first makes sure GAME_SERVER holds a
 * server URL, starting GameServerStub when none is set. It then resets StandIn, gives it the run
 * and Resources directories, copies streaming assets, registers the prefab table, builds the first
 * scene and runs StandIn until Canvas/scene gets its first child. Execute splits one line into a
 * command and its argument, and dispatches to Tap, Drag, Type, StandIn.Run, Tree or the quit flag.
 * Tap and Drag find objects through Find's slash paths and feed pointer changes to StandIn with
 * PointerTarget set, stepping after each change.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Does the engine's part: the server stand-in (unless GAME_SERVER is set), the first scene of the game (Canvas with
// scene and top, EventSystem, camera, and the project's Global, SceneManager, ServerRuner, SoundManager, TopTitleCtl),
// the prefab table, frames, and the typed commands of a person playing.
public class GameHost
{
    readonly string mRunDir;
    GameServer.GameServerStub mServer;
    /// <summary>
    /// True once the quit command has run or StandIn reports a quit request; nothing here ever
    /// resets mQuit to false.
    /// </summary>
    public bool Quit { get { return StandIn.QuitRequested || mQuit; } }
    bool mQuit;

    public GameHost(string runDir) { mRunDir = runDir; }

    /// <summary>
    /// When GAME_SERVER is already set, server keeps its value, so a host that didn't start the
    /// server has nothing to stop later. Otherwise the new server's Url is published so later calls
    /// in the process reuse it.
    /// </summary>
    public static void EnsureServer(ref GameServer.GameServerStub server)
    {
        if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER"))) return;
        server = GameServer.GameServerStub.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
    }

    /// <summary>
    /// Runs 3 more seconds of StandIn time after the first scene appears.
    /// </summary>
    public void Boot() { Boot(3f); }

    public void Boot(float seconds)
    {
        EnsureServer(ref mServer);
        StandIn.Reset();
        StandIn.RunDirectory = mRunDir;
        StandIn.ResourcesDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        CopyStreamingAssets();
        PrefabTable.Register();
        BuildFirstScene();
        // The updater runs first; the boot ends once the first scene (the login) is open.
        var scene = GameObject.Find("Canvas/scene").transform;
        // Canvas/scene is looked up once, before running, so BuildFirstScene must already have
        // made it. The wait then gives up to 60 seconds for its first child.
        StandIn.RunUntil(() => scene.childCount > 0, 60f);
        StandIn.Run(seconds);
    }

    /// <summary>
    /// Copies every file under the build's StreamingAssets folder to the same relative path under
    /// Application.streamingAssetsPath and keeps files already there. Nothing happens when the
    /// source folder is absent.
    /// </summary>
    static void CopyStreamingAssets()
    {
        string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        if (!Directory.Exists(from)) return;
        foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // The Substring drops the source folder and its separator, e.g.
            // "<base>/StreamingAssets/a/b.txt" becomes "a/b.txt".
            string to = Path.Combine(Application.streamingAssetsPath, f.Substring(from.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            if (!File.Exists(to)) File.Copy(f, to);
        }
    }

    public static void BuildFirstScene()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();

        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        var scaler = canvas.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(Screen.width, Screen.height);
        scaler.matchWidthOrHeight = 1f;
        canvas.AddComponent<GraphicRaycaster>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        // scene and top stretch over the whole canvas (anchors 0 to 1, zero sizeDelta). scene is
        // created first, so top comes after it in sibling order.
        foreach (var n in new[] { "scene", "top" })
        {
            var child = new GameObject(n, typeof(RectTransform));
            child.transform.SetParent(canvas.transform, false);
            var rt = (RectTransform)child.transform;
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero;
        }
        var title = new GameObject("TopTitle", typeof(RectTransform));
        title.transform.SetParent(canvas.transform.Find("top"), false);

        var es = new GameObject("EventSystem");
        es.AddComponent<EventSystem>();
        es.AddComponent<StandaloneInputModule>();

        // Global is added last, after SoundManager, ServerRuner, SceneManager and the TopTitleCtl
        // on top/TopTitle already exist.
        var global = new GameObject("Global");
        global.AddComponent<SoundManager>();
        global.AddComponent<ServerRuner>();
        global.AddComponent<SceneManager>();
        title.AddComponent<TopTitleCtl>();
        global.AddComponent<Global>();
    }

    public void Stop()
    {
        // Clearing GAME_SERVER along with the server it started lets the next EnsureServer start a
        // fresh one.
        if (mServer != null) { mServer.Stop(); Environment.SetEnvironmentVariable("GAME_SERVER", null); mServer = null; }
    }

    /// <summary>
    /// The first path segment must name a scene root, and spaces and a leading slash are ignored.
    /// Among roots with that name, the first whose descendants match the rest wins, e.g.
    /// "Canvas/scene" returns Canvas's child scene. Returns null when nothing matches.
    /// </summary>
    public static GameObject Find(string path)
    {
        path = path.Trim().TrimStart('/');
        int i = path.IndexOf('/');
        string first = i < 0 ? path : path.Substring(0, i);
        foreach (var root in StandIn.Roots())
        {
            if (root.name != first) continue;
            if (i < 0) return root;
            var t = FindLoose(root.transform, path.Substring(i + 1));
            if (t != null) return t.gameObject;
        }
        return null;
    }

    // Walks the path by child names without creating anything (prefers active children).
    static Transform FindLoose(Transform t, string rest)
    {
        foreach (var part in rest.Split('/'))
        {
            Transform next = null;
            for (int k = 0; k < t.childCount; k++)
            {
                var c = t.GetChild(k);
                // A later child with the same name replaces the chosen one only if the chosen one
                // is inactive and the new one active. So the first active match wins, or the first
                // match when none is active.
                if (c.name == part && (next == null || !next.gameObject.activeSelf && c.gameObject.activeSelf)) next = c;
            }
            if (next == null) return null;
            t = next;
        }
        return t;
    }

    /// <summary>
    /// Projects the world position through Camera.main and drops the depth.
    /// </summary>
    static Vector2 ScreenOf(GameObject go)
    {
        var p = Camera.main.WorldToScreenPoint(go.transform.position);
        return new Vector2(p.x, p.y);
    }

    static GameObject Need(string path)
    {
        var go = Find(path);
        if (go == null) throw new ArgumentException("no object at " + path);
        return go;
    }

    public void Tap(string path) { Tap(Need(path)); }

    /// <summary>
    /// Press and release happen at the same point, with one Step after each. PointerTarget is
    /// cleared afterwards so later steps see no target.
    /// </summary>
    public static void Tap(GameObject go)
    {
        var pos = ScreenOf(go);
        StandIn.PointerTarget = go;
        StandIn.SetPointer(pos, true); StandIn.Step();
        StandIn.SetPointer(pos, false); StandIn.Step();
        StandIn.PointerTarget = null;
    }

    /// <summary>
    /// to is used only when toObject is null. The pointer stays pressed over 10 equal moves, e.g.
    /// start (0,0) and end (100,0) give x = 10, 20, …, 100. PointerTarget switches to toObject only
    /// on the last move.
    /// </summary>
    public static void Drag(GameObject from, GameObject toObject, Vector2 to)
    {
        var start = ScreenOf(from);
        var end = toObject != null ? ScreenOf(toObject) : to;
        StandIn.PointerTarget = from;
        StandIn.SetPointer(start, true); StandIn.Step();
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            StandIn.SetPointer(Vector2.Lerp(start, end, i / (float)steps), true);
            if (i == steps) StandIn.PointerTarget = toObject;
            StandIn.Step();
        }
        StandIn.SetPointer(end, false); StandIn.Step();
        StandIn.PointerTarget = null;
    }

    /// <summary>
    /// Sets the text and raises onEndEdit directly; no per-key input is simulated.
    /// </summary>
    public static void Type(GameObject go, string text)
    {
        var input = go.GetComponent<InputField>();
        input.text = text;
        input.onEndEdit.Invoke(text);
    }

    public string Execute(string line)
    {
        string cmd = line, arg = "";
        int sp = line.IndexOf(' ');
        // sp > 0 means a line that begins with a space is taken whole as the command and falls to
        // the unknown case. An empty string means success. A path that Need can't find throws
        // ArgumentException out to the caller.
        if (sp > 0) { cmd = line.Substring(0, sp); arg = line.Substring(sp + 1).Trim(); }
        switch (cmd)
        {
            case "tap": Tap(arg); StandIn.Run(0.5f); return "";
            case "drag":
            {
                // The last token is either "x,y" screen pixels in invariant culture or a
                // destination path, and tokens in between are ignored. E.g. "drag a/b 300,200"
                // drags to (300,200); "drag a/b c/d" drags onto c/d.
                var parts = arg.Split(' ');
                var from = Need(parts[0]);
                var dest = parts[parts.Length - 1];
                var xy = dest.Split(',');
                float x, y;
                if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    Drag(from, null, new Vector2(x, y));
                else Drag(from, Need(dest), Vector2.zero);
                StandIn.Run(0.5f);
                return "";
            }
            case "type":
            {
                // The path ends at the first space and the rest, possibly empty, is the text, e.g.
                // "type x/y hello world" enters "hello world".
                int s = arg.IndexOf(' ');
                Type(Need(s < 0 ? arg : arg.Substring(0, s)), s < 0 ? "" : arg.Substring(s + 1));
                StandIn.Run(0.2f);
                return "";
            }
            // Seconds are parsed in invariant culture; text that isn't a number throws out of
            // Execute.
            case "wait": StandIn.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
            // With no argument, Tree lists every root whose hideFlags is None.
            case "tree": return Tree(arg.Length == 0 ? null : Need(arg));
            case "quit": mQuit = true; return "";
            default: return "! unknown command " + cmd + "\n";
        }
    }

    public static string Tree(GameObject root)
    {
        var sb = new StringBuilder();
        if (root != null) Write(sb, root.transform, 0);
        else foreach (var r in StandIn.Roots()) if (r.hideFlags == HideFlags.None) Write(sb, r.transform, 0);
        return sb.ToString();
    }

    /// <summary>
    /// Writes one line per object, then its children depth-first. Each line is indented two spaces
    /// per level, then the name, [inactive] if its own flag is off, and local x,y to one decimal
    /// when the local position isn't zero. A z-only offset such as (0,0,5) prints "(0,0)". Text
    /// contents follow with newlines escaped, then Image sprite names.
    /// </summary>
    static void Write(StringBuilder sb, Transform t, int depth)
    {
        var go = t.gameObject;
        sb.Append(' ', depth * 2).Append(go.name);
        if (!go.activeSelf) sb.Append(" [inactive]");
        var p = t.localPosition;
        if (p != Vector3.zero) sb.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.#},{1:0.#})", p.x, p.y));
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Text text) sb.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
            else if (c is Image img && img.sprite != null) sb.Append(" sprite=").Append(img.sprite.name);
            else if (c is InputField) { }
            else if (c is MonoBehaviour && c.GetType().Assembly != typeof(GameObject).Assembly) sb.Append(" <").Append(c.GetType().Name).Append('>');
        }
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Write(sb, t.GetChild(i), depth + 1);
    }
}
