// Stand-in for UnityHTTP's HTTP.Request, HTTP.Response, HTTP.Headers and HTTP.HTTPException: real HTTP
// through .NET's HttpClient. Send starts the request; the game polls isDone each frame. A request to a
// server on this machine holds the frames as the engine's WWW does (WWW.HoldFrames), so its reply is seen
// in the frame after it and runs repeat frame for frame. A non-2xx status gives a
// Response with that status; a network failure or timeout sets exception instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    public class HTTPException : Exception
    {
        public HTTPException(string message) : base(message) { }
    }

    // Header names compare without case; a name keeps the order it was first added in.
    public class Headers
    {
        readonly Dictionary<string, List<string>> m_values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public void Set(string name, string value) { m_values[name] = new List<string> { value }; }

        internal void Add(string name, string value)
        {
            List<string> list;
            if (!m_values.TryGetValue(name, out list)) m_values[name] = list = new List<string>();
            list.Add(value);
        }

        // The first value of the header, or "" when it is absent.
        public string Get(string name)
        {
            List<string> list;
            return m_values.TryGetValue(name, out list) && list.Count > 0 ? list[0] : "";
        }

        public List<string> Keys { get { return m_values.Keys.ToList(); } }

        internal IEnumerable<KeyValuePair<string, List<string>>> All { get { return m_values; } }
    }

    public class Response
    {
        public int status;
        public Headers headers = new Headers();
        public byte[] Bytes { get; internal set; }
    }

    public class Request
    {
        // Cookies of every request, sent back to the hosts that set them.
        public static CookieContainer cookies = new CookieContainer();

        // A request that has no answer after this long fails with a TimeoutException.
        const int kTimeoutSeconds = 60;

        static readonly HttpClient s_client = new HttpClient(Handler(null)) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public string method;
        public Uri uri;
        public Headers headers = new Headers();
        public bool enableKeepAlive = true;
        public string proxy_addr;
        public int proxy_port;
        public Response response;
        public Exception exception;

        Task m_task;
        float m_progress;
        readonly CancellationTokenSource m_abort = new CancellationTokenSource();

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
        }

        // Certificates are checked as usual, except on loopback, where any certificate is accepted (a
        // local server has no trusted one).
        static HttpClientHandler Handler(IWebProxy proxy)
        {
            HttpClientHandler h = new HttpClientHandler
            {
                UseCookies = false,
                ServerCertificateCustomValidationCallback = (m, c, ch, e) => e == SslPolicyErrors.None || m.RequestUri.IsLoopback,
            };
            if (proxy != null)
            {
                h.Proxy = proxy;
                h.UseProxy = true;
            }
            return h;
        }

        public void Send()
        {
            m_task = Run();
            WWW.HoldFrames(uri, m_task);
        }

        async Task Run()
        {
            HttpClient client = string.IsNullOrEmpty(proxy_addr) ? s_client : new HttpClient(Handler(new WebProxy(proxy_addr, proxy_port))) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
            using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(m_abort.Token))
            {
                timeout.CancelAfter(TimeSpan.FromSeconds(kTimeoutSeconds));
                try
                {
                    HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), uri);
                    foreach (var h in headers.All)
                        foreach (string v in h.Value)
                            if (v != null) req.Headers.TryAddWithoutValidation(h.Key, v);
                    if (!enableKeepAlive) req.Headers.ConnectionClose = true;
                    string cookie = cookies.GetCookieHeader(uri);
                    if (cookie.Length > 0) req.Headers.TryAddWithoutValidation("Cookie", cookie);

                    using (HttpResponseMessage resp = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, timeout.Token).ConfigureAwait(false))
                    {
                        Response r = new Response { status = (int)resp.StatusCode };
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers))
                            foreach (string v in h.Value) r.headers.Add(h.Key, v);
                        IEnumerable<string> setCookies;
                        if (resp.Headers.TryGetValues("Set-Cookie", out setCookies))
                            foreach (string c in setCookies)
                            {
                                try { cookies.SetCookies(uri, c); }
                                catch (CookieException) { }
                            }

                        // The body is read in pieces so Progress moves while a long reply comes in.
                        long length = resp.Content.Headers.ContentLength ?? 0;
                        MemoryStream body = new MemoryStream();
                        using (Stream s = await resp.Content.ReadAsStreamAsync(timeout.Token).ConfigureAwait(false))
                        {
                            byte[] buffer = new byte[16384];
                            int n;
                            while ((n = await s.ReadAsync(buffer, 0, buffer.Length, timeout.Token).ConfigureAwait(false)) > 0)
                            {
                                body.Write(buffer, 0, n);
                                if (length > 0) m_progress = Math.Min(1f, (float)body.Length / length);
                            }
                        }
                        r.Bytes = body.ToArray();
                        m_progress = 1f;
                        response = r;
                    }
                }
                catch (OperationCanceledException)
                {
                    exception = m_abort.IsCancellationRequested ? (Exception)new HTTPException("Request aborted") : new TimeoutException("Request timed out");
                }
                catch (Exception e)
                {
                    exception = Unwrap(e);
                }
                finally
                {
                    if (client != s_client) client.Dispose();
                }
            }
        }

        // A socket failure is reported as the SocketException itself (as a plain socket client reports
        // it); any other failure of the HTTP exchange as an HTTPException.
        static Exception Unwrap(Exception e)
        {
            for (Exception x = e; x != null; x = x.InnerException)
                if (x is SocketException) return x;
            return e is HttpRequestException || e is IOException ? new HTTPException(e.InnerException != null ? e.InnerException.Message : e.Message) : e;
        }

        public bool isDone { get { return m_task != null && m_task.IsCompleted; } }

        public float Progress { get { return m_progress; } }

        public void Abort() { m_abort.Cancel(); }
    }
}
