// Part of the Unity engine stand-in: WWW and WWWForm. A WWW starts its request (real HTTP, or a file:// read) on a
// background thread when made; `yield return www` waits until it is done. error is null on success, and a message on
// an HTTP error status ("404 Not Found") or a failure.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, textureNonReadable returns the same cached texture as texture rather than a
    /// non-readable one. Every GetAudioClip overload ignores its 3D, streaming and audio type
    /// arguments and builds the clip only from the downloaded bytes and the URL's file name.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob m_Job;
        readonly string m_Url;
        Texture2D m_Texture;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, null, null, "GET") { }
        public WWW(string url, WWWForm form)
            : this(url, form == null ? null : form.data, form == null ? null : form.headers, "POST") { }
        public WWW(string url, byte[] postData) : this(url, postData, null, postData == null ? "GET" : "POST") { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, postData == null ? "GET" : "POST") { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, string method)
        {
            m_Url = url;
            m_Job = new HttpJob { url = url, method = method, body = postData };
            if (postData != null) m_Job.headers["Content-Type"] = "application/x-www-form-urlencoded";
            if (headers != null) foreach (var kv in headers) m_Job.headers[kv.Key] = kv.Value;
            m_Job.Start();
        }

        public override bool keepWaiting { get { return !m_Job.done; } }
        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Job.done; } }
        public float progress { get { return m_Job.progress; } }
        public float uploadProgress { get { return m_Job.done || m_Job.body == null ? (m_Job.done ? 1f : 0f) : (m_Job.sent > 0 ? 1f : 0f); } }
        public int bytesDownloaded { get { return (int)System.Threading.Interlocked.Read(ref m_Job.received); } }

        public string error
        {
            get
            {
                if (!m_Job.done) return null;
                if (m_Job.error != null) return m_Job.error;
                if (m_Job.status >= 400) return m_Job.status + " " + m_Job.reason;
                return null;
            }
        }

        public byte[] bytes { get { return m_Job.done ? m_Job.data : new byte[0]; } }
        public string text { get { return m_Job.done ? HttpJob.Text(m_Job.data) : ""; } }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                if (!m_Job.done) return new Dictionary<string, string>();
                var h = new Dictionary<string, string>(m_Job.responseHeaders);
                if (m_Job.statusLine != null) h["STATUS"] = m_Job.statusLine;
                return h;
            }
        }

        public Texture2D texture { get { return GetTexture(); } }
        public Texture2D textureNonReadable { get { return GetTexture(); } }
        Texture2D GetTexture()
        {
            if (!m_Job.done) { Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true."); return new Texture2D(8, 8); }
            if (m_Texture == null) m_Texture = HttpJob.MakeTexture(m_Job.data, HttpJob.FileName(m_Url));
            return m_Texture;
        }
        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex == null || !m_Job.done) return;
            int w, h;
            if (HttpJob.ImageSize(m_Job.data, out w, out h) && (long)w * h <= 4096L * 4096L) tex.Resize(w, h);
            tex.LoadImage(m_Job.data);
        }

        public AudioClip GetAudioClip() { return GetAudioClip(true, false, AudioType.UNKNOWN); }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false, AudioType.UNKNOWN); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return HttpJob.MakeClip(bytes, HttpJob.FileName(m_Url)); }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Job.done || m_Job.error != null || m_Job.status >= 400) return null;
                if (m_Bundle == null)
                {
                    m_Bundle = AssetBundle.LoadFromMemory(m_Job.data);
                    if (m_Bundle != null)
                    {
                        string p = m_Url ?? "";
                        int q = p.IndexOf('?');
                        if (q >= 0) p = p.Substring(0, q);
                        m_Bundle.m_Path = p;
                        m_Bundle.name = Path.GetFileName(p);
                    }
                }
                return m_Bundle;
            }
        }

        public void Dispose() { m_Job.Abort(); }

        // Unity's escaping: UTF-8 bytes, space as '+', reserved and non-ASCII bytes as %xx.
        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            if (s == "") return "";
            const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
            var sb = new StringBuilder();
            foreach (byte b in (e ?? Encoding.UTF8).GetBytes(s))
            {
                if (b == ' ') sb.Append('+');
                else if (b < 0x20 || b > 0x7e || forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
            var bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length && IsHex(s[i + 1]) && IsHex(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
                else bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
            }
            return (e ?? Encoding.UTF8).GetString(bytes.ToArray());
        }
        static bool IsHex(char c) { return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'); }
    }

    public class WWWForm
    {
        readonly List<string> m_Names = new List<string>();
        readonly List<byte[]> m_Data = new List<byte[]>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly byte[] m_Boundary;
        bool m_Multipart;

        public WWWForm()
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            var rnd = new System.Random();
            m_Boundary = new byte[40];
            for (int i = 0; i < m_Boundary.Length; i++) m_Boundary[i] = (byte)chars[rnd.Next(chars.Length)];
        }

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Names.Add(fieldName);
            m_FileNames.Add(null);
            m_Data.Add((e ?? Encoding.UTF8).GetBytes(value ?? ""));
            m_Types.Add("text/plain; charset=\"" + (e ?? Encoding.UTF8).WebName + "\"");
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            bool isText = fileName != null && fileName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase);
            if (fileName == null) fileName = fieldName + (isText ? ".txt" : ".dat");
            if (mimeType == null) mimeType = isText ? "text/plain" : "application/octet-stream";
            m_Names.Add(fieldName);
            m_FileNames.Add(fileName);
            m_Data.Add(contents ?? new byte[0]);
            m_Types.Add(mimeType);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + Encoding.ASCII.GetString(m_Boundary) + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (m_Multipart)
                {
                    byte[] dd = { (byte)'-', (byte)'-' }, crlf = { 13, 10 };
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        Write(ms, crlf); Write(ms, dd); Write(ms, m_Boundary); Write(ms, crlf);
                        WriteAscii(ms, "Content-Type: " + m_Types[i] + "\r\n");
                        WriteUtf8(ms, "Content-disposition: form-data; name=\"" + m_Names[i] + "\"");
                        if (m_FileNames[i] != null) WriteUtf8(ms, "; filename=\"" + m_FileNames[i] + "\"");
                        Write(ms, crlf); Write(ms, crlf);
                        Write(ms, m_Data[i]);
                    }
                    Write(ms, crlf); Write(ms, dd); Write(ms, m_Boundary); Write(ms, dd); Write(ms, crlf);
                }
                else
                {
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        WriteAscii(ms, WWW.EscapeURL(m_Names[i]));
                        ms.WriteByte((byte)'=');
                        WriteAscii(ms, WWW.EscapeURL(Encoding.UTF8.GetString(m_Data[i])));
                    }
                }
                return ms.ToArray();
            }
        }

        static void Write(MemoryStream ms, byte[] b) { ms.Write(b, 0, b.Length); }
        static void WriteAscii(MemoryStream ms, string s) { Write(ms, Encoding.ASCII.GetBytes(s)); }
        static void WriteUtf8(MemoryStream ms, string s) { Write(ms, Encoding.UTF8.GetBytes(s)); }
    }
}
