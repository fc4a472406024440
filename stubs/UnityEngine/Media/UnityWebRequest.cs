// Part of the Unity engine stand-in: UnityEngine.Networking (UnityWebRequest with its download and upload handlers).
// Send/SendWebRequest start a real HTTP request (or file:// read) on a background thread and return an AsyncOperation
// that a coroutine can yield on; it is done when the request is.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The request's work runs in an HttpJob. SendWebRequest fills it from the headers, the upload
    /// body and the URL settings, then starts it. In Unity, the download handler gets the response
    /// whether or not anything checks. Here the job's bytes and headers reach the download handler
    /// only on the first read of UnityWebRequest.isDone that finds the job finished. Until isDone
    /// is polled, the handler's data stays null. The async operation's isDone does this polling
    /// when a coroutine waits on it.
    /// </summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest m_Request;
        public UnityWebRequest webRequest { get { return m_Request; } }
        public override bool isDone { get { return m_Request == null || m_Request.isDone; } }
        public override float progress { get { return m_Request == null ? 1f : m_Request.downloadProgress; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        HttpJob m_Job;
        bool m_Aborted, m_Disposed;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(Uri uri) : this(uri == null ? null : uri.AbsoluteUri) { }
        public UnityWebRequest(string url, string method) : this(url) { this.method = method; }
        public UnityWebRequest(Uri uri, string method) : this(uri) { this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value == null ? null : value.AbsoluteUri; } }
        string m_Method;
        public string method { get { return m_Method; } set { m_Method = string.IsNullOrEmpty(value) ? kHttpVerbGET : value.ToUpperInvariant(); } }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        /// <summary>
        /// chunkedTransfer and useHttpContinue are stored but never copied into the HttpJob by
        /// SendWebRequest, so they have no effect here. In Unity they control chunked upload
        /// encoding and the Expect: 100-continue header.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Get(Uri uri) { return Get(uri.AbsoluteUri); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            var data = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(WWWEscapeForm(postData));
            r.uploadHandler = new UploadHandlerRaw(data) { contentType = "application/x-www-form-urlencoded" };
            return r;
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (formData != null)
            {
                var data = formData.data;
                r.uploadHandler = new UploadHandlerRaw(data.Length == 0 ? null : data);
                foreach (var kv in formData.headers) r.SetRequestHeader(kv.Key, kv.Value);
            }
            return r;
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            if (formFields != null) foreach (var kv in formFields) form.AddField(kv.Key, kv.Value);
            return Post(uri, form);
        }
        // The old (2017) texture request: a GET whose download handler makes a Texture2D.
        public static UnityWebRequest GetTexture(string uri) { return GetTexture(uri, false); }
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null); }

        // Unity escapes the string body with its form escaping, keeping '=' and '&' that separate fields.
        static string WWWEscapeForm(string s)
        {
            var sb = new StringBuilder();
            foreach (var pair in s.Split('&'))
            {
                if (sb.Length > 0 || s.StartsWith("&")) sb.Append('&');
                int i = pair.IndexOf('=');
                if (i < 0) sb.Append(WWW.EscapeURL(WWW.UnEscapeURL(pair)));
                else sb.Append(WWW.EscapeURL(WWW.UnEscapeURL(pair.Substring(0, i)))).Append('=').Append(WWW.EscapeURL(WWW.UnEscapeURL(pair.Substring(i + 1))));
            }
            return sb.ToString();
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            if (value == null) throw new ArgumentException("Cannot set a Request header with a null");
            if (m_Job != null) throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            m_Headers[name] = value;
        }
        public string GetRequestHeader(string name) { string v; return m_Headers.TryGetValue(name, out v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Disposed) throw new ObjectDisposedException("UnityWebRequest");
            if (m_Job != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            var job = new HttpJob { url = url, method = method, timeoutSeconds = timeout, redirectLimit = redirectLimit };
            foreach (var kv in m_Headers) job.headers[kv.Key] = kv.Value;
            if (uploadHandler != null && uploadHandler.data != null)
            {
                job.body = uploadHandler.data;
                if (!job.headers.ContainsKey("Content-Type")) job.headers["Content-Type"] = uploadHandler.contentType ?? "application/octet-stream";
            }
            m_Job = job;
            if (m_Aborted) { job.error = "Request aborted"; job.networkError = true; }
            job.Start();
            return new UnityWebRequestAsyncOperation { m_Request = this };
        }
        [Obsolete("Use SendWebRequest.")]
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        public void Abort() { m_Aborted = true; if (m_Job != null) m_Job.Abort(); }

        bool m_Delivered;
        public bool isDone
        {
            get
            {
                if (m_Job == null || !m_Job.done) return false;
                if (!m_Delivered)
                {
                    m_Delivered = true;
                    if (downloadHandler != null) downloadHandler.Receive(m_Job.data, m_Job.responseHeaders, this);
                }
                return true;
            }
        }
        public bool isModifiable { get { return m_Job == null; } }
        public bool isNetworkError { get { return isDone && m_Job.networkError; } }
        public bool isHttpError { get { return isDone && !m_Job.networkError && m_Job.status >= 400; } }
        [Obsolete("UnityWebRequest.isError has been renamed to isNetworkError.")]
        public bool isError { get { return isNetworkError; } }
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (m_Job.error != null) return m_Job.error;
                if (m_Job.status >= 400) return m_Job.statusLine ?? ("HTTP/1.1 " + m_Job.status + " " + m_Job.reason);
                return null;
            }
        }
        public long responseCode { get { return isDone && !m_Job.networkError ? m_Job.status : (m_Job != null && m_Job.done ? m_Job.status : -1); } }
        public float downloadProgress { get { return m_Job == null ? -1f : m_Job.progress; } }
        /// <summary>
        /// Unity reports a fraction of the body sent. This one jumps from 0 straight to 1, once any
        /// byte is sent, the job is done, or there is no body.
        /// </summary>
        public float uploadProgress { get { return m_Job == null ? -1f : (m_Job.done || m_Job.sent > 0 || m_Job.body == null ? 1f : 0f); } }
        public ulong downloadedBytes { get { return m_Job == null ? 0UL : (ulong)System.Threading.Interlocked.Read(ref m_Job.received); } }
        public ulong uploadedBytes { get { return m_Job == null ? 0UL : (ulong)m_Job.sent; } }

        public string GetResponseHeader(string name)
        {
            if (!isDone) return null;
            foreach (var kv in m_Job.responseHeaders) if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }
        public Dictionary<string, string> GetResponseHeaders() { return isDone ? new Dictionary<string, string>(m_Job.responseHeaders) : null; }

        public static string EscapeURL(string s) { return WWW.EscapeURL(s); }
        public static string UnEscapeURL(string s) { return WWW.UnEscapeURL(s); }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (m_Job != null && !m_Job.done) m_Job.Abort();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] m_Data;
        bool m_Done;
        internal virtual void Receive(byte[] data, Dictionary<string, string> headers, UnityWebRequest request) { m_Data = data; m_Done = true; }
        public bool isDone { get { return m_Done; } }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }
        protected virtual byte[] GetData() { return m_Data; }
        protected virtual string GetText() { var d = GetData(); return d == null ? null : HttpJob.Text(d); }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) { return www.downloadHandler == null ? null : www.downloadHandler.text; }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        readonly bool m_Readable;
        Texture2D m_Texture;
        string m_Name;
        public DownloadHandlerTexture() : this(true) { }
        public DownloadHandlerTexture(bool readable) { m_Readable = readable; }
        internal override void Receive(byte[] data, Dictionary<string, string> headers, UnityWebRequest request)
        {
            base.Receive(data, headers, request);
            m_Name = HttpJob.FileName(request.url);
        }
        public Texture2D texture
        {
            get
            {
                if (!isDone) return null;
                if (m_Texture == null) m_Texture = HttpJob.MakeTexture(data, m_Name);
                return m_Texture;
            }
        }
        public static Texture2D GetContent(UnityWebRequest www) { var h = www.downloadHandler as DownloadHandlerTexture; return h == null ? null : h.texture; }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; }
        /// <summary>
        /// This is always 0 in this stub, while Unity's UploadHandler.progress reports how much of
        /// the body has been sent.
        /// </summary>
        public float progress { get { return 0f; } }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data != null && data.Length == 0 ? null : data; }
    }
}
