// Part of the Unity engine stand-in: the transport under WWW and UnityWebRequest. Real HTTP (System.Net.HttpWebRequest)
// and file:// reads, each on a background thread; the game polls isDone from the main thread. The game's placeholder
// hosts (*.example) go to the game server named by the GAME_SERVER setting (DESIGN.md), so no run reaches them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// One request from start to finish: the caller fills url, method, body, headers,
    /// timeoutSeconds and redirectLimit, then calls Start. Work runs on a worker thread, fills the
    /// result fields and sets done last. The main thread should read status, data, error and the
    /// headers only after done is true.
    /// </summary>
    internal sealed class HttpJob
    {
        internal string url;
        internal string method = "GET";
        internal byte[] body;
        /// <summary>
        /// Keys compare without case, so "Content-Type" and "content-type" end up as one entry, and
        /// the last value set wins.
        /// </summary>
        internal readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// With 0, the wait for a response has no limit, but each read of the response body still
        /// times out after 300 seconds (see SendHttp).
        /// </summary>
        internal int timeoutSeconds;        // 0: none
        /// <summary>
        /// Zero or less turns automatic redirects off entirely.
        /// </summary>
        internal int redirectLimit = 32;

        // results (written by the worker before done is set)
        volatile bool m_Done;
        /// <summary>
        /// m_Done is volatile and is set in Work's finally after every result field is written, so
        /// a true value here means the results are complete.
        /// </summary>
        internal bool done { get { return m_Done; } }
        internal long status;
        internal string reason;
        internal string statusLine;
        internal byte[] data = new byte[0];
        internal Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        internal string error;              // null on success
        internal bool networkError;
        /// <summary>
        /// expected stays -1 until the response headers arrive. These fields are read and written
        /// through Interlocked, because 64-bit values can tear between threads on a 32-bit runtime.
        /// </summary>
        internal long received, expected = -1, sent;
        volatile bool m_Aborted;
        HttpWebRequest m_Request;
        Thread m_Thread;

        /// <summary>
        /// Runs once, before the first job is used. It turns off Expect: 100-continue so bodies are
        /// sent at once. It raises the per-host connection limit to 16 when it is lower, so
        /// parallel jobs to one host are not queued behind the default limit.
        /// </summary>
        static HttpJob()
        {
            ServicePointManager.Expect100Continue = false;
            if (ServicePointManager.DefaultConnectionLimit < 16) ServicePointManager.DefaultConnectionLimit = 16;
        }

        /// <summary>
        /// Done gives 1. Otherwise progress is received / expected, clamped to 0..1, so 16384 of
        /// 65536 bytes gives 0.25. An unknown length (-1) or a zero length gives 0 until the job is
        /// done.
        /// </summary>
        internal float progress
        {
            get
            {
                if (m_Done) return 1f;
                long e = Interlocked.Read(ref expected);
                return e > 0 ? Mathf.Clamp01((float)Interlocked.Read(ref received) / e) : 0f;
            }
        }

        /// <summary>
        /// Each job gets its own thread. IsBackground keeps an unfinished request from holding the
        /// process open at exit.
        /// </summary>
        internal void Start()
        {
            m_Thread = new Thread(Work) { IsBackground = true, Name = "UnityEngine.WebRequest" };
            m_Thread.Start();
        }

        /// <summary>
        /// The flag is checked before sending and between body reads. HttpWebRequest.Abort makes a
        /// pending request call throw a WebException with status RequestCanceled. If SendHttp has
        /// not yet created m_Request, only the flag stops the job.
        /// </summary>
        internal void Abort()
        {
            if (m_Done) return;
            m_Aborted = true;
            try { m_Request?.Abort(); } catch { }
        }

        // "http://update.example/app/x.jpg" -> "<GAME_SERVER>/app/x.jpg"
        internal static string Resolve(string url)
        {
            // Only http and https URLs whose host is "example" or ends in ".example" are
            // rewritten, and only when GAME_SERVER is set. Only the path and query are kept, while
            // the scheme, host, port and fragment come from nowhere or are dropped. TrimEnd stops
            // a double slash between the server and the path.
            if (string.IsNullOrEmpty(url)) return url;
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
            string host = u.Host.ToLowerInvariant();
            if (host != "example" && !host.EndsWith(".example")) return url;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) return url;
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        internal static bool IsFile(string url, out string path)
        {
            path = null;
            if (url == null) return false;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string rest = url.Substring(5);
                if (rest.StartsWith("//")) rest = rest.Substring(2);
                if (rest.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase)) rest = rest.Substring(9);
                if (rest.Length >= 3 && rest[0] == '/' && rest[2] == ':') rest = rest.Substring(1); // file:///C:/...
                // If unescaping fails, the path is used as written.
                try { path = Uri.UnescapeDataString(rest); } catch { path = rest; }
                return true;
            }
            // A bare absolute path on disk is read as a file.
            if ((url.StartsWith("/") || (url.Length > 2 && url[1] == ':')) && !url.StartsWith("//")) { path = url; return true; }
            // Anything else, including host-relative "//..." URLs, is sent over HTTP.
            return false;
        }

        /// <summary>
        /// Errors from reading or sending end up here.
        /// </summary>
        void Work()
        {
            try
            {
                string path;
                if (IsFile(url, out path)) ReadFile(path);
                else SendHttp();
            }
            catch (Exception e)
            {
                // A message already set by ReadFile or SendHttp is kept over the exception's text.
                if (error == null) { error = e.Message; networkError = true; }
            }
            finally
            {
                // An abort that left no other error is still reported as a network error, so
                // callers never see an aborted job as a success.
                if (m_Aborted && error == null) { error = "Request aborted"; networkError = true; }
                m_Done = true;
            }
        }

        /// <summary>
        /// A missing file gives the same text as a refused connection. Once read, expected and
        /// received both equal the file length, so progress is 1.
        /// </summary>
        void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                error = "Cannot connect to destination host"; networkError = true;
                return;
            }
            var b = File.ReadAllBytes(path);
            Interlocked.Exchange(ref expected, b.LongLength);
            data = b;
            Interlocked.Exchange(ref received, b.LongLength);
            responseHeaders = new Dictionary<string, string>();
            status = 0; // Unity gives no HTTP status for local files
        }

        void SendHttp()
        {
            Uri uri;
            // Resolve runs first, so the rewritten address is what gets checked.
            string target = Resolve(url);
            if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                if (target != null && !target.Contains("://") && Uri.TryCreate("http://" + target, UriKind.Absolute, out uri)) { }
                else { error = "Malformed URL"; networkError = true; return; }
            }
            var req = (HttpWebRequest)WebRequest.Create(uri);
            m_Request = req;
            req.Method = method ?? "GET";
            // With a null proxy, any system proxy settings are ignored.
            req.Proxy = null;
            req.AllowAutoRedirect = redirectLimit > 0;
            if (redirectLimit > 0) req.MaximumAutomaticRedirections = redirectLimit;
            // Compressed responses are unpacked, so data holds the decoded bytes.
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.UserAgent = "UnityPlayer/" + Application.unityVersion + " (UnityWebRequest/1.0, libcurl/7.52.0-DEV)";
            // Both timeouts are in milliseconds, so 30 seconds becomes 30000.
            if (timeoutSeconds > 0) { req.Timeout = timeoutSeconds * 1000; req.ReadWriteTimeout = timeoutSeconds * 1000; }
            else { req.Timeout = Timeout.Infinite; req.ReadWriteTimeout = 300000; }
            req.ServicePoint.Expect100Continue = false;
            // Headers go through SetHeader, because HttpWebRequest refuses some header names in
            // its Headers collection.
            foreach (var kv in headers) SetHeader(req, kv.Key, kv.Value);
            // An abort before sending returns with no error set; Work's finally then records
            // "Request aborted".
            if (m_Aborted) return;

            HttpWebResponse resp = null;
            try
            {
                // A body is written only for methods other than GET and HEAD. Without an explicit
                // Content-Type header, it is sent as application/octet-stream.
                if (body != null && req.Method != "GET" && req.Method != "HEAD")
                {
                    if (string.IsNullOrEmpty(req.ContentType)) req.ContentType = "application/octet-stream";
                    req.ContentLength = body.Length;
                    using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                    Interlocked.Exchange(ref sent, body.LongLength);
                }
                resp = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException we)
            {
                // A 4xx or 5xx status throws, but its Response is still present. Such responses go
                // on as normal ones, with their status and body and no error text. Only failures
                // with no response become network errors.
                resp = we.Response as HttpWebResponse;
                if (resp == null)
                {
                    networkError = true;
                    // Each transport failure is turned into a fixed message; statuses not listed
                    // give "Unknown Error".
                    switch (we.Status)
                    {
                        case WebExceptionStatus.NameResolutionFailure: error = "Cannot resolve destination host"; break;
                        case WebExceptionStatus.ConnectFailure: error = "Cannot connect to destination host"; break;
                        case WebExceptionStatus.Timeout: error = "Request timeout"; break;
                        case WebExceptionStatus.RequestCanceled: error = "Request aborted"; break;
                        case WebExceptionStatus.TrustFailure:
                        case WebExceptionStatus.SecureChannelFailure: error = "Unable to complete SSL connection"; break;
                        default: error = "Unknown Error"; break;
                    }
                    return;
                }
            }
            using (resp)
            {
                status = (long)resp.StatusCode;
                reason = resp.StatusDescription;
                // This gives, for example, "HTTP/1.1 404 Not Found".
                statusLine = "HTTP/" + resp.ProtocolVersion + " " + status + " " + reason;
                var h = new Dictionary<string, string>();
                // Unlike the request headers, this dictionary compares keys by case. A header that
                // came more than once is read back as the collection's single combined value.
                foreach (string k in resp.Headers.AllKeys) h[k] = resp.Headers[k];
                responseHeaders = h;
                // With no Content-Length, this is -1, and progress stays 0 until done.
                Interlocked.Exchange(ref expected, resp.ContentLength);
                // HEAD responses have no body, so data stays the empty array.
                if (req.Method != "HEAD")
                {
                    using (var s = resp.GetResponseStream())
                    using (var ms = new MemoryStream())
                    {
                        var buf = new byte[32768];
                        int n;
                        // An abort between reads stops the loop. data then keeps the bytes read so
                        // far, and Work's finally adds the abort error.
                        while (!m_Aborted && (n = s.Read(buf, 0, buf.Length)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                        data = ms.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Headers that HttpWebRequest exposes as properties are set through them. Content-Length,
        /// Host, Transfer-Encoding, Expect and Date are dropped, since the request sets them
        /// itself. Connection only has an effect when it is "close". An If-Modified-Since that does
        /// not parse is skipped without notice.
        /// </summary>
        static void SetHeader(HttpWebRequest req, string k, string v)
        {
            switch (k.ToLowerInvariant())
            {
                case "content-type": req.ContentType = v; break;
                case "user-agent": req.UserAgent = v; break;
                case "accept": req.Accept = v; break;
                case "referer": req.Referer = v; break;
                case "connection": if (string.Equals(v, "close", StringComparison.OrdinalIgnoreCase)) req.KeepAlive = false; break;
                case "content-length": case "host": case "transfer-encoding": case "expect": case "date": break;
                case "if-modified-since": DateTime d; if (DateTime.TryParse(v, out d)) req.IfModifiedSince = d; break;
                default: req.Headers[k] = v; break;
            }
        }

        internal static string Text(byte[] data)
        {
            if (data == null || data.Length == 0) return "";
            // A leading UTF-8 byte order mark is skipped, so it never appears at the start of the
            // text.
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }

        // A Texture2D of the stand-in with the bytes loaded, sized as the picture in them (PNG, JPEG, GIF or BMP); data that is
        // no picture gives Unity's 8x8 "?" texture size.
        internal static Texture2D MakeTexture(byte[] data, string name)
        {
            int w, h;
            // The product is taken in long, so huge sizes cannot overflow int. Images over
            // 4096×4096 pixels fall back to 8×8, as do unknown formats.
            if (!ImageSize(data, out w, out h) || (long)w * h > 4096L * 4096L) { w = 8; h = 8; }
            var t = new Texture2D(w, h) { name = name ?? "" };
            if (data != null) t.LoadImage(data);
            return t;
        }

        /// <summary>
        /// At least 24 bytes are needed before any format is tried. Widths and heights must come
        /// out above zero, or the call returns false.
        /// </summary>
        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                // These are big-endian fields from the IHDR chunk, so bytes 00 00 01 00 give 256.
                // A value with the top bit set turns negative and fails the check.
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            // GIF stores its size little-endian at bytes 6 to 9.
            if (d[0] == 'G' && d[1] == 'I' && d[2] == 'F') { w = d[6] | (d[7] << 8); h = d[8] | (d[9] << 8); return w > 0 && h > 0; }
            // BitConverter reads in machine byte order. A negative BMP height marks a top-down
            // image, hence Math.Abs.
            if (d[0] == 'B' && d[1] == 'M') { w = BitConverter.ToInt32(d, 18); h = Math.Abs(BitConverter.ToInt32(d, 22)); return w > 0 && h > 0; }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    // SOI, TEM and the RSTn markers carry no length, so the scan skips the two
                    // marker bytes. A repeated 0xFF fill byte moves the scan on by one.
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { i += m == 0xFF ? 1 : 2; continue; }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    // The SOFn markers hold the frame size, while C4, C8 and CC are other segments
                    // that share the range. Height comes after the 2-byte length and the 1-byte
                    // precision, then width.
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    // The segment length counts its own two bytes, so a segment at 20 with length
                    // 16 puts the next marker at 38.
                    i += 2 + len;
                }
            }
            return false;
        }

        // An AudioClip for downloaded sound: a WAV's own length, else the placeholder length.
        internal static AudioClip MakeClip(byte[] d, string name)
        {
            float seconds = AudioClip.PlaceholderLength;
            // The chunks are walked from byte 12. The byte rate sits 8 bytes into the "fmt " chunk
            // body, and the length in seconds is the data chunk size / byteRate. For example,
            // 88200 bytes at 176400 bytes per second is 0.5 s. A data chunk found before fmt
            // leaves the placeholder length.
            if (d != null && d.Length >= 44 && d[0] == 'R' && d[1] == 'I' && d[2] == 'F' && d[3] == 'F' && d[8] == 'W' && d[9] == 'A' && d[10] == 'V' && d[11] == 'E')
            {
                int byteRate = 0, i = 12;
                while (i + 8 <= d.Length)
                {
                    string id = Encoding.ASCII.GetString(d, i, 4);
                    int size = BitConverter.ToInt32(d, i + 4);
                    if (id == "fmt " && i + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, i + 16);
                    if (id == "data") { if (byteRate > 0) seconds = (float)size / byteRate; break; }
                    if (size < 0) break;
                    // Chunks of odd size are followed by one pad byte.
                    i += 8 + size + (size & 1);
                }
            }
            return AudioClip.Make(name, seconds);
        }

        /// <summary>
        /// The query, fragment and trailing slashes are cut off before the name is taken, so
        /// ".../app/x.jpg?v=2" gives "x".
        /// </summary>
        internal static string FileName(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            string u = url;
            int q = u.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) u = u.Substring(0, q);
            return Path.GetFileNameWithoutExtension(u.TrimEnd('/'));
        }
    }
}
