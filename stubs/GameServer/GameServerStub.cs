// Stand-in for: the game's app server (the host behind ServerManager.urlHead), its file host (UrlPrefix) and the
// evaluation service (evaluate-service.example). It is not a rebuild of that server: an HttpListener on 127.0.0.1
// that answers the paths the game calls (src/ServerUrl.cs) with the JSON shapes the toc_* classes read, keeping
// users, codes, game data, medals, orders, feedback and evaluations in memory from the requests it gets.
// Buy state and payments always answer unpaid. Files are one blank placeholder (a 1x1 PNG) with its MD5.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// The server stand-in. Start() opens it on a loopback port, Url is its address (no trailing slash), Stop() closes it.
    /// Replies use the envelope {"Code":1,"Message":"...","Data":...} (Code 1 = ok); the evaluation routes use
    /// {"Code","Msg","JsonValue","TextValue"}. Set GAME_SERVER_LOG=1 to print each request line.
    /// </summary>
    public partial class GameServerStub
    {
        /// <summary>The blank placeholder served for every file: a transparent 1x1 PNG.</summary>
        static readonly byte[] Placeholder = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

        static readonly string PlaceholderMd5 = Md5Hex(Placeholder);

        HttpListener listener;
        Thread loop;
        volatile bool running;
        readonly bool log;
        /// <summary>Guards all state below and in the other parts.</summary>
        readonly object sync = new object();

        readonly Dictionary<string, Func<Req, Resp>> routes = new Dictionary<string, Func<Req, Resp>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Address of the server, e.g. "http://127.0.0.1:8090", no trailing slash.</summary>
        public string Url { get; private set; }

        GameServerStub()
        {
            log = Environment.GetEnvironmentVariable("GAME_SERVER_LOG") == "1";
            MapUsers();
            MapPlay();
            MapShop();
            MapMisc();
        }

        /// <summary>Starts the server on 127.0.0.1; port 0 picks a free port.</summary>
        public static GameServerStub Start(int port = 0)
        {
            GameServerStub s = new GameServerStub();
            Exception last = null;
            for (int attempt = 0; attempt < 10; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                HttpListener l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    l.Start();
                }
                catch (Exception e)
                {
                    last = e;
                    try { l.Close(); } catch { }
                    if (port != 0) break;
                    continue;
                }
                s.listener = l;
                s.Url = "http://127.0.0.1:" + p;
                s.running = true;
                s.loop = new Thread(s.Loop) { IsBackground = true, Name = "GameServerStub" };
                s.loop.Start();
                return s;
            }
            throw new InvalidOperationException("GameServerStub: cannot listen on 127.0.0.1:" + port, last);
        }

        /// <summary>Stops listening. Requests in flight may still finish.</summary>
        public void Stop()
        {
            running = false;
            try { listener.Stop(); } catch { }
            try { listener.Close(); } catch { }
        }

        static int FreePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        void Loop()
        {
            while (running)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch
                {
                    if (!running) return;
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            Resp resp;
            try
            {
                Req req = Req.From(ctx.Request);
                if (log) Console.WriteLine("[GameServer] " + req.Method + " " + ctx.Request.RawUrl);
                resp = Dispatch(req);
            }
            catch (Exception e)
            {
                if (log) Console.WriteLine("[GameServer] error: " + e);
                resp = Resp.Json(500, Envelope(0, "服务器错误", null));
            }
            try
            {
                ctx.Response.StatusCode = resp.Status;
                ctx.Response.ContentType = resp.ContentType;
                ctx.Response.ContentLength64 = resp.Bytes.Length;
                ctx.Response.OutputStream.Write(resp.Bytes, 0, resp.Bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch
            {
                try { ctx.Response.Abort(); } catch { }
            }
        }

        Resp Dispatch(Req req)
        {
            Func<Req, Resp> handler;
            if (routes.TryGetValue(req.Path, out handler)) return handler(req);

            string lower = req.Path.ToLowerInvariant();
            if (lower.StartsWith("/files/")) return Resp.File(Placeholder, "application/octet-stream");
            if (lower.StartsWith("/uploads/")) return ServeUpload(lower);
            if (lower.StartsWith("/app/")) return ServeAbout(lower);
            if (lower.EndsWith(".html")) return Resp.Text(200, "text/html; charset=utf-8", "<html><body></body></html>");
            return Resp.Json(404, Envelope(0, "接口不存在：" + req.Path, null));
        }

        // ---------------------------------------------------------------- replies

        /// <summary>The app server's envelope. Data is left out when null, so a value-type Data reads as its default.</summary>
        static Dictionary<string, object> Envelope(int code, string message, object data)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["Code"] = code;
            d["Message"] = message;
            if (data != null) d["Data"] = data;
            return d;
        }

        static Resp Ok(object data, string message = "成功")
        {
            return Resp.Json(200, Envelope(1, message, data));
        }

        static Resp Fail(string message, int code = 0)
        {
            return Resp.Json(200, Envelope(code, message, null));
        }

        /// <summary>Builds a JSON object from name/value pairs.</summary>
        static Dictionary<string, object> J(params object[] kv)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        static string Md5Hex(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] h = md5.ComputeHash(data);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < h.Length; i++) sb.Append(h[i].ToString("x2"));
                return sb.ToString();
            }
        }

        // ---------------------------------------------------------------- JSON bodies

        /// <summary>Turns parsed JSON into plain values: int/long/double/bool/string, Dictionary, List.</summary>
        static object Plain(JsonData j)
        {
            if (j == null) return null;
            if (j.IsObject)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                foreach (string k in j.Keys) d[k] = Plain(j[k]);
                return d;
            }
            if (j.IsArray)
            {
                List<object> l = new List<object>();
                for (int i = 0; i < j.Count; i++) l.Add(Plain(j[i]));
                return l;
            }
            if (j.IsInt) return (int)j;
            if (j.IsLong) return (long)j;
            if (j.IsDouble) return (double)j;
            if (j.IsBoolean) return (bool)j;
            if (j.IsString) return (string)j;
            return null;
        }

        /// <summary>Reads a field of a JSON object ignoring case; null when absent.</summary>
        static object Field(Dictionary<string, object> d, string name)
        {
            if (d == null) return null;
            foreach (KeyValuePair<string, object> kv in d)
                if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }

        static bool TryInt(object v, out int n)
        {
            n = 0;
            if (v == null) return false;
            if (v is int) { n = (int)v; return true; }
            if (v is long) { n = (int)(long)v; return true; }
            if (v is double) { n = (int)Math.Round((double)v); return true; }
            if (v is bool) { n = (bool)v ? 1 : 0; return true; }
            double dv;
            if (double.TryParse(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture),
                System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dv))
            {
                n = (int)Math.Round(dv);
                return true;
            }
            return false;
        }

        static double ToDouble(object v)
        {
            if (v == null) return 0;
            if (v is int) return (int)v;
            if (v is long) return (long)v;
            if (v is double) return (double)v;
            double d;
            double.TryParse(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture),
                System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);
            return d;
        }

        /// <summary>"mScene" -> "MScene", "userId" -> "UserId": the upload forms' names in the reply forms' spelling.</summary>
        static string Capital(string k)
        {
            return string.IsNullOrEmpty(k) ? k : char.ToUpperInvariant(k[0]) + k.Substring(1);
        }

        // ---------------------------------------------------------------- request / response

        /// <summary>One request: method, path (no query), query pairs (case-insensitive keys, first wins), body.</summary>
        class Req
        {
            public string Method;
            public string Path;
            public Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public byte[] Body = new byte[0];
            public string ContentType = string.Empty;

            public static Req From(HttpListenerRequest r)
            {
                Req req = new Req();
                req.Method = r.HttpMethod;
                req.ContentType = r.ContentType ?? string.Empty;
                string raw = r.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                string path = q < 0 ? raw : raw.Substring(0, q);
                string query = q < 0 ? string.Empty : raw.Substring(q + 1);
                // An absolute-form request line ("http://host/path") keeps only the path.
                if (path.StartsWith("http://") || path.StartsWith("https://"))
                {
                    int slash = path.IndexOf('/', path.IndexOf("//") + 2);
                    path = slash < 0 ? "/" : path.Substring(slash);
                }
                path = Unescape(path);
                while (path.Contains("//")) path = path.Replace("//", "/");
                if (path.Length > 1 && path.EndsWith("/")) path = path.TrimEnd('/');
                req.Path = path;
                foreach (string pair in query.Split('&'))
                {
                    if (pair.Length == 0) continue;
                    int eq = pair.IndexOf('=');
                    string k = Unescape(eq < 0 ? pair : pair.Substring(0, eq)).Trim();
                    string v = eq < 0 ? string.Empty : Unescape(pair.Substring(eq + 1));
                    if (k.Length > 0 && !req.Query.ContainsKey(k)) req.Query[k] = v;
                }
                if (r.HasEntityBody)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        r.InputStream.CopyTo(ms);
                        req.Body = ms.ToArray();
                    }
                }
                return req;
            }

            static string Unescape(string s)
            {
                try { return Uri.UnescapeDataString(s); }
                catch { return s; }
            }

            public string Q(string key)
            {
                string v;
                return Query.TryGetValue(key, out v) ? v : null;
            }

            public int QInt(string key, int def)
            {
                int n;
                return TryInt(Q(key), out n) ? n : def;
            }

            public string Text
            {
                get { return Encoding.UTF8.GetString(Body).TrimStart('\uFEFF'); }
            }

            /// <summary>The body as plain JSON values; null when empty or not JSON.</summary>
            public object Json()
            {
                string t = Text.Trim();
                if (t.Length == 0) return null;
                try { return Plain(JsonMapper.ToObject(t)); }
                catch { return null; }
            }

            /// <summary>The body as a JSON object, or null.</summary>
            public Dictionary<string, object> JsonObject()
            {
                return Json() as Dictionary<string, object>;
            }

            /// <summary>A value from the JSON body object or else the query string.</summary>
            public object Value(string key)
            {
                object v = Field(JsonObject(), key);
                return v ?? Q(key);
            }
        }

        class Resp
        {
            public int Status = 200;
            public string ContentType = "application/json; charset=utf-8";
            public byte[] Bytes = new byte[0];

            public static Resp Json(int status, object body)
            {
                return new Resp { Status = status, Bytes = Encoding.UTF8.GetBytes(JsonMapper.ToJson(body)) };
            }

            public static Resp Text(int status, string contentType, string text)
            {
                return new Resp { Status = status, ContentType = contentType, Bytes = Encoding.UTF8.GetBytes(text) };
            }

            public static Resp File(byte[] bytes, string contentType)
            {
                return new Resp { ContentType = contentType, Bytes = bytes };
            }
        }
    }
}
