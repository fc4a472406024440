/*
 * Builds request addresses from urlHead, a path and optional query parameters, and sends them with
 * HttpWebRequest. The synchronous methods block the caller and parse the reply into toc_default
 * types. The asynchronous ones send from the thread pool and hand the raw reply text to
 * ServerRuner. Every path goes through GetUrl and then Send, which turns connection errors and
 * timeouts into null.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// 服务器请求。
/// 地址 = urlHead + ServerUrl 里的路径；路径以 '?' 结尾时直接拼上 tos_default 的参数串（k=v&amp;k=v，不做 URL 编码）。
/// 同步 Get/Post/PostObject 在调用线程上等待回复（约 5 秒超时），失败返回 null；
/// 异步请求在线程池里执行，拿到的原始 json 交给 ServerRuner 在主线程回调（key = 请求地址）。
/// 注意：tos_default 是用 new 创建的 MonoBehaviour，按 Unity 的规则它 == null 为真，所以只能用 ReferenceEquals 判断。
/// </summary>
public class ServerManager
{
    public static readonly ServerManager Instance = new ServerManager();

    static string mUrlHead;

    /// <summary>
    /// 服务器地址（末尾不带 '/'）。赋过值就用赋的值；没赋值（或赋 null）时每次取环境变量 GAME_SERVER；
    /// 都没有时是一个连不上的本机端口，请求会马上失败。
    /// </summary>
    public static string urlHead
    {
        get
        {
            if (!string.IsNullOrEmpty(mUrlHead))
            {
                return mUrlHead;
            }
            string head = Environment.GetEnvironmentVariable("GAME_SERVER");
            return string.IsNullOrEmpty(head) ? "http://127.0.0.1:1" : head.Trim().TrimEnd('/');
        }
        set
        {
            // Empty input is stored as null so the getter falls back to the environment variable.
            mUrlHead = string.IsNullOrEmpty(value) ? null : value.Trim().TrimEnd('/');
        }
    }

    /// <summary>请求超时（毫秒）</summary>
    const int mTimeOut = 5000;

    static ServerManager()
    {
        // Raises the per-host limit to at least 16 parallel connections, and POST bodies are sent
        // without waiting for a 100-Continue reply.
        ServicePointManager.DefaultConnectionLimit = Math.Max(ServicePointManager.DefaultConnectionLimit, 16);
        ServicePointManager.Expect100Continue = false;
    }

    ServerManager()
    {
    }

    #region 同步
    /// <summary>
    /// 同步 GET，失败返回 null
    /// </summary>
    public toc_default<T> Get<T>(string url, tos_default tos = null)
    {
        string json = Send("GET", GetUrl(url, tos), null);
        return Parse<toc_default<T>>(json);
    }

    /// <summary>
    /// 同步 POST（参数在地址里，没有 body），失败返回 null
    /// </summary>
    public toc_default<T> Post<T>(string url, tos_default tos)
    {
        // An empty string instead of null makes Send set a JSON content type and a Content-Length
        // of 0.
        string json = Send("POST", GetUrl(url, tos), string.Empty);
        return Parse<toc_default<T>>(json);
    }

    /// <summary>
    /// 同步 POST，body 为对象的 json，失败返回 null
    /// </summary>
    public toc_default PostObject(string url, object body)
    {
        string json = Send("POST", GetUrl(url, null), ToBody(body));
        return Parse<toc_default>(json);
    }

    /// <summary>
    /// 同步 POST，参数在地址里，body 为对象的 json，失败返回 null
    /// </summary>
    public toc_default<T> PostObject<T>(string url, tos_default tos, object body)
    {
        string json = Send("POST", GetUrl(url, tos), ToBody(body));
        return Parse<toc_default<T>>(json);
    }
    #endregion

    #region 异步
    public void GetAsync(string url, Action<string> callback)
    {
        GetAsync(url, null, callback);
    }

    public void GetAsync(string url, tos_default tos, Action<string> callback)
    {
        string full = GetUrl(url, tos);
        RunAsync(full, "GET", null, callback);
    }

    public void PostAsync(string url, tos_default tos, Action<string> callback)
    {
        string full = GetUrl(url, tos);
        RunAsync(full, "POST", string.Empty, callback);
    }

    public void PostObjectAsync(string url, object body, Action<string> callback)
    {
        string full = GetUrl(url, null);
        RunAsync(full, "POST", ToBody(body), callback);
    }

    /// <summary>
    /// 在线程池里请求，回复的原始 json 放进 ServerRuner 的主线程队列（失败时不回调）
    /// </summary>
    void RunAsync(string full, string method, string body, Action<string> callback)
    {
        ThreadPool.QueueUserWorkItem(delegate (object state)
        {
            try
            {
                string json = Send(method, full, body);
                // Empty or failed replies are dropped, so the callback never runs for them.
                if (string.IsNullOrEmpty(json))
                {
                    return;
                }
                ServerRuner.QueueOnMainThread(full, new UnityServerCallback(callback, json));
            }
            catch (Exception e)
            {
                // Send catches its own errors, so this logs failures from queueing the callback.
                Debug.LogWarning("[Server] 回调入队失败 " + full + "\n" + e.Message);
            }
        });
    }
    #endregion

    #region 工具
    /// <summary>
    /// 完整地址：相对路径接在 urlHead 后面；写死的 *.example 地址也转到 urlHead；再拼参数
    /// </summary>
    static string GetUrl(string url, tos_default tos)
    {
        string full = url ?? string.Empty;
        if (full.StartsWith("http://") || full.StartsWith("https://"))
        {
            int host_begin = full.IndexOf("//") + 2;
            int path_begin = full.IndexOf('/', host_begin);
            string host = path_begin < 0 ? full.Substring(host_begin) : full.Substring(host_begin, path_begin - host_begin);
            if (host.Split(':')[0].EndsWith(".example"))
            {
                full = urlHead + (path_begin < 0 ? "/" : full.Substring(path_begin));
            }
        }
        else
        {
            // A relative "login" and "/login" both become urlHead + "/login".
            full = urlHead + (full.StartsWith("/") ? full : "/" + full);
        }

        string param = object.ReferenceEquals(tos, null) ? string.Empty : tos.ToString();
        if (!string.IsNullOrEmpty(param))
        {
            // For example, path "a?" gives "a?k=v", "a?x=1" gives "a?x=1&k=v", and "a" gives
            // "a?k=v".
            if (full.EndsWith("?"))
            {
                full += param;
            }
            else if (full.Contains("?"))
            {
                full += "&" + param;
            }
            else
            {
                full += "?" + param;
            }
        }
        return full;
    }

    static string ToBody(object body)
    {
        if (body == null)
        {
            return string.Empty;
        }
        // A string is taken as already-serialised JSON and sent unchanged; other objects go
        // through LitJson.
        string str = body as string;
        if (str != null)
        {
            return str;
        }
        return JsonMapper.ToJson(body);
    }

    static T Parse<T>(string json) where T : class
    {
        // Null or empty text returns null before the JSON parser sees it, so a failed request
        // surfaces as a null result.
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        return JsonManager.Json2Object<T>(json);
    }

    /// <summary>
    /// 发请求并返回回复文本；连不上、超时返回 null。服务器回错误状态码但带了内容时，仍返回内容。
    /// </summary>
    static string Send(string method, string url, string body)
    {
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // Timeout bounds getting the request stream and the response; ReadWriteTimeout bounds
            // each read or write on those streams.
            request.Timeout = mTimeOut;
            request.ReadWriteTimeout = mTimeOut;
            // No proxy is used, which also skips automatic proxy detection.
            request.Proxy = null;
            // A null body sends no content at all, as for GET; an empty string sends a JSON
            // content type with length 0.
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            {
                return ReadText(response);
            }
        }
        catch (WebException e)
        {
            // An error status such as 404 or 500 still carries a response, and its non-empty text
            // is returned like a normal reply.
            if (e.Response != null)
            {
                try
                {
                    using (WebResponse response = e.Response)
                    {
                        string text = ReadText(response);
                        if (!string.IsNullOrEmpty(text))
                        {
                            return text;
                        }
                    }
                }
                catch
                {
                }
            }
            // Reached on timeouts, connection failures and error replies whose body is empty or
            // unreadable.
            Debug.LogWarning("[Server] 请求失败 " + method + " " + url + "\n" + e.Message);
        }
        catch (Exception e)
        {
            Debug.LogWarning("[Server] 请求失败 " + method + " " + url + "\n" + e.Message);
        }
        return null;
    }

    static string ReadText(WebResponse response)
    {
        // The reply is decoded as UTF-8 whatever charset the response declares.
        using (Stream stream = response.GetResponseStream())
        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
    #endregion
}
