// Stand-in for the game's web front end: a small HTTP/1.1 server on 127.0.0.1. It speaks TLS on the same
// port as plain HTTP, because some client requests turn "http:" into "https:" on the same address; the
// first byte of a connection (0x16, a TLS handshake) tells which. The certificate is a self-signed one made
// at start (the client's HTTP stand-in accepts any certificate on loopback).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer.Http;

/// <summary>One request as it came in: method, path (not decoded), raw query (without "?") and headers.</summary>
public sealed record HttpRequestData(string Method, string Path, string Query, IReadOnlyDictionary<string, string> Headers);

/// <summary>One response: status, content type and body.</summary>
public sealed record HttpResponseData(int Status, string ContentType, byte[] Body)
{
    public static HttpResponseData Text(int status, string contentType, string text)
    {
        return new HttpResponseData(status, contentType, Encoding.UTF8.GetBytes(text));
    }

    public static HttpResponseData NotFound()
    {
        return Text(404, "text/plain; charset=utf-8", "not found");
    }
}

public sealed class HttpHost
{
    const int kMaxHeadBytes = 64 * 1024;
    static readonly Lazy<X509Certificate2> s_certificate = new Lazy<X509Certificate2>(MakeCertificate);

    readonly Func<HttpRequestData, CancellationToken, Task<HttpResponseData>> m_handler;
    readonly ConcurrentDictionary<TcpClient, bool> m_clients = new ConcurrentDictionary<TcpClient, bool>();
    TcpListener m_listener;
    CancellationTokenSource m_stop;

    public HttpHost(Func<HttpRequestData, CancellationToken, Task<HttpResponseData>> handler)
    {
        m_handler = handler;
    }

    public int Port { get; private set; }

    public bool IsRunning { get { return m_listener != null; } }

    /// <summary>Listens on 127.0.0.1:port (0: any free port) and serves until Stop.</summary>
    public void Start(int port)
    {
        // The certificate is made now, so the first secure request is not held up making it.
        _ = s_certificate.Value;
        if (m_listener != null)
        {
            throw new InvalidOperationException("already started");
        }
        m_stop = new CancellationTokenSource();
        m_listener = new TcpListener(IPAddress.Loopback, port);
        m_listener.Start();
        Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        _ = AcceptLoop(m_listener, m_stop.Token);
    }

    /// <summary>Stops listening, drops open connections and cancels replies still waiting.</summary>
    public void Stop()
    {
        if (m_listener == null)
        {
            return;
        }
        m_stop.Cancel();
        m_listener.Stop();
        m_listener = null;
        foreach (TcpClient client in m_clients.Keys)
        {
            client.Dispose();
        }
        m_clients.Clear();
    }

    async Task AcceptLoop(TcpListener listener, CancellationToken stop)
    {
        while (!stop.IsCancellationRequested)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync(stop);
            }
            catch (Exception e) when (e is OperationCanceledException || e is SocketException || e is ObjectDisposedException)
            {
                return;
            }
            m_clients[client] = true;
            _ = Serve(client, stop);
        }
    }

    async Task Serve(TcpClient client, CancellationToken stop)
    {
        try
        {
            client.NoDelay = true;
            Stream stream = client.GetStream();
            byte[] first = new byte[1];
            if (await client.Client.ReceiveAsync(first, SocketFlags.Peek, stop) == 0)
            {
                return;
            }
            if (first[0] == 0x16)
            {
                SslStream ssl = new SslStream(stream, false);
                await ssl.AuthenticateAsServerAsync(new SslServerAuthenticationOptions { ServerCertificate = s_certificate.Value }, stop);
                stream = ssl;
            }

            RequestReader reader = new RequestReader(stream);
            while (!stop.IsCancellationRequested)
            {
                HttpRequestData request = await reader.Read(stop);
                if (request == null)
                {
                    return;
                }
                HttpResponseData response = await m_handler(request, stop);
                string connection;
                bool keepAlive = !(request.Headers.TryGetValue("Connection", out connection) && connection.Equals("close", StringComparison.OrdinalIgnoreCase));
                await Write(stream, response, keepAlive, stop);
                if (!keepAlive)
                {
                    return;
                }
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is OperationCanceledException || e is System.Security.Authentication.AuthenticationException)
        {
            // The client went away (a time-out abort, a closed connection) or the server stopped.
        }
        finally
        {
            bool removed;
            m_clients.TryRemove(client, out removed);
            client.Dispose();
        }
    }

    static async Task Write(Stream stream, HttpResponseData response, bool keepAlive, CancellationToken stop)
    {
        StringBuilder head = new StringBuilder();
        head.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(Reason(response.Status)).Append("\r\n");
        head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
        head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
        head.Append("Connection: ").Append(keepAlive ? "keep-alive" : "close").Append("\r\n\r\n");
        await stream.WriteAsync(Encoding.ASCII.GetBytes(head.ToString()), stop);
        await stream.WriteAsync(response.Body, stop);
        await stream.FlushAsync(stop);
    }

    static string Reason(int status)
    {
        switch (status)
        {
            case 200: return "OK";
            case 400: return "Bad Request";
            case 404: return "Not Found";
            default: return "Error";
        }
    }

    static X509Certificate2 MakeCertificate()
    {
        using RSA rsa = RSA.Create(2048);
        CertificateRequest request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
        names.AddIpAddress(IPAddress.Loopback);
        names.AddDnsName("localhost");
        request.CertificateExtensions.Add(names.Build());
        using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        // Loaded again from PKCS#12 so the private key is usable by the TLS stack on every platform.
        return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pkcs12), null);
    }

    /// <summary>Reads requests one after another from a connection (keep-alive).</summary>
    sealed class RequestReader
    {
        readonly Stream m_stream;
        readonly byte[] m_buffer = new byte[8192];
        readonly MemoryStream m_pending = new MemoryStream();

        public RequestReader(Stream stream)
        {
            m_stream = stream;
        }

        /// <summary>The next request, or null when the connection closed.</summary>
        public async Task<HttpRequestData> Read(CancellationToken stop)
        {
            int headEnd;
            while ((headEnd = FindHeadEnd()) < 0)
            {
                if (m_pending.Length > kMaxHeadBytes)
                {
                    throw new IOException("request head too long");
                }
                int n = await m_stream.ReadAsync(m_buffer, stop);
                if (n == 0)
                {
                    return null;
                }
                m_pending.Write(m_buffer, 0, n);
            }

            byte[] all = m_pending.ToArray();
            string[] lines = Encoding.ASCII.GetString(all, 0, headEnd).Split("\r\n");
            string[] first = lines[0].Split(' ');
            if (first.Length < 2)
            {
                throw new IOException("bad request line");
            }
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                {
                    headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                }
            }

            // A body (none is expected: the client sends GET) is read and dropped.
            int consumed = headEnd + 4;
            string lengthText;
            int length;
            if (headers.TryGetValue("Content-Length", out lengthText) && int.TryParse(lengthText, out length) && length > 0)
            {
                while (all.Length - consumed < length)
                {
                    int n = await m_stream.ReadAsync(m_buffer, stop);
                    if (n == 0)
                    {
                        return null;
                    }
                    m_pending.Write(m_buffer, 0, n);
                    all = m_pending.ToArray();
                }
                consumed += length;
            }
            m_pending.SetLength(0);
            m_pending.Write(all, consumed, all.Length - consumed);

            string target = first[1];
            int question = target.IndexOf('?');
            string path = question < 0 ? target : target.Substring(0, question);
            string query = question < 0 ? "" : target.Substring(question + 1);
            return new HttpRequestData(first[0], path, query, headers);
        }

        int FindHeadEnd()
        {
            byte[] data = m_pending.GetBuffer();
            int length = (int)m_pending.Length;
            for (int i = 0; i + 3 < length; i++)
            {
                if (data[i] == '\r' && data[i + 1] == '\n' && data[i + 2] == '\r' && data[i + 3] == '\n')
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
