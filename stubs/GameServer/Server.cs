// Stand-in for the game's server as a whole (the SIM server, the chat server, the content server and the
// web pages, all on one loopback port): an HTTP(S) listener on 127.0.0.1 holding one player's state in
// memory. Each API changes that state as its name says and answers the JSON the client's
// ServerResponseParseHelper reads. The state lives as long as this object: Stop and Start keep it (a
// client restarted in the same process finds its account again); Reset puts a fresh seed in place.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using GameServer.Apis;
using GameServer.Assets;
using GameServer.Http;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer;

public sealed class Server : IDisposable
{
    const string kSimRoute = "/socialsv/";
    const string kChatRoute = "/chatsv/";
    const string kAssetRoute = "/assets/";
    const string kWebRoute = "/web/";

    readonly HttpHost m_host;
    readonly ApiRouter m_router = new ApiRouter();
    readonly List<ApiRequest> m_calls = new List<ApiRequest>();
    AssetRoute m_assets;

    public Server(ServerOptions options = null)
    {
        Options = options ?? new ServerOptions();
        World = new World(Options.DataFolder, Options.NewAccount, Options.StateFile);
        m_host = new HttpHost(Handle);
        m_assets = new AssetRoute(Options.ProjectRoot, Options.AssetVersion);
        ApiGroups.RegisterAll(m_router, this);
    }

    public ServerOptions Options { get; }

    /// <summary>The player's state, the master data, the catalog and the clock (tests may read and change them between calls).</summary>
    public World World { get; }

    public PlayerState State
    {
        get { return World.State; }
    }

    public GameClock Clock
    {
        get { return World.Clock; }
    }

    /// <summary>Failures and hangs set by tests.</summary>
    public Faults Faults { get; } = new Faults();

    public bool IsRunning
    {
        get { return m_host.IsRunning; }
    }

    public int Port
    {
        get { return m_host.Port; }
    }

    /// <summary>The SIM server's root URL, the client's server_url_pref: "http://127.0.0.1:PORT/socialsv/".</summary>
    public string RootUrl
    {
        get { return "http://127.0.0.1:" + Port + kSimRoute; }
    }

    public string ChatUrl
    {
        get { return "http://127.0.0.1:" + Port + kChatRoute; }
    }

    /// <summary>The content server's URL (GetUrl's asset_bundle_url): AssetBundleFiles.txt and the files are below it.</summary>
    public string AssetUrl
    {
        get { return "http://127.0.0.1:" + Port + kAssetRoute; }
    }

    /// <summary>The base of the web pages GetUrl names (notice, help, terms...).</summary>
    public string WebUrl
    {
        get { return "http://127.0.0.1:" + Port + kWebRoute; }
    }

    /// <summary>Every API call answered so far, oldest first.</summary>
    public IReadOnlyList<ApiRequest> Calls
    {
        get
        {
            lock (m_calls)
            {
                return m_calls.ToArray();
            }
        }
    }

    /// <summary>Listens on 127.0.0.1:port (0: any free port). projectRoot, if given, is the folder whose Assets/Download is served.</summary>
    public void Start(int port = 0, string projectRoot = null)
    {
        if (projectRoot != null)
        {
            Options.ProjectRoot = projectRoot;
            m_assets = new AssetRoute(projectRoot, Options.AssetVersion);
        }
        m_host.Start(port);
        Log("game server stand-in at " + RootUrl);
    }

    public void Stop()
    {
        m_host.Stop();
    }

    public void Dispose()
    {
        Stop();
    }

    /// <summary>A fresh seeded state: the player who finished the intro, or a new account at intro progress 0.</summary>
    public void Reset(bool newAccount = false)
    {
        lock (World)
        {
            World.Seed(newAccount);
        }
        Faults.Clear();
        lock (m_calls)
        {
            m_calls.Clear();
        }
    }

    /// <summary>
    /// The API ("game/Login") answers with this res code (times: how many calls; -1 until cleared). For
    /// maintenance (-4) url is the page the client offers to open.
    /// </summary>
    public void FailApi(string api, int resCode, string message = null, int times = -1, string url = "")
    {
        Faults.Fail(api, resCode, message, times, url);
    }

    /// <summary>The API holds its reply back this long (longer than the client's time-out makes it time out; Timeout.InfiniteTimeSpan: until Stop).</summary>
    public void HangApi(string api, TimeSpan delay, int times = -1)
    {
        Faults.Hang(api, delay, times);
    }

    /// <summary>Runs an action on the state while no API call is being answered.</summary>
    public void Change(Action<World> change)
    {
        lock (World)
        {
            change(World);
        }
    }

    async Task<HttpResponseData> Handle(HttpRequestData request, CancellationToken stop)
    {
        string path = request.Path;
        if (path.StartsWith(kSimRoute, StringComparison.Ordinal) && path.EndsWith(".do", StringComparison.Ordinal))
        {
            string api = path.Substring(kSimRoute.Length, path.Length - kSimRoute.Length - 3);
            int status = Faults.TakeStatus(api);
            if (status != 0)
            {
                Log(api + " -> HTTP " + status + " (set by test)");
                return HttpResponseData.Text(status, "text/plain", "status " + status);
            }
            Dictionary<string, string> fields = ParamCodec.ParseForm(request.Query);
            string param;
            if (fields.TryGetValue("param", out param))
            {
                string plain = ParamCodec.Decode(param);
                if (plain == null)
                {
                    return JsonReply(ErrorReply(ResCodes.ERROR, "the request's param could not be read", ""));
                }
                fields = ParamCodec.ParseForm(plain);
            }
            return JsonReply(await Answer(new ApiRequest(api, fields), stop));
        }
        if (path.StartsWith(kChatRoute, StringComparison.Ordinal) && path.EndsWith(".do", StringComparison.Ordinal))
        {
            string api = "chatsv/" + path.Substring(kChatRoute.Length, path.Length - kChatRoute.Length - 3);
            return JsonReply(await Answer(new ApiRequest(api, ParamCodec.ParseForm(request.Query)), stop));
        }
        if (path.StartsWith(kAssetRoute, StringComparison.Ordinal))
        {
            return m_assets.Serve(path.Substring(kAssetRoute.Length));
        }
        if (path.StartsWith(kWebRoute, StringComparison.Ordinal))
        {
            string page = path.Substring(kWebRoute.Length);
            return HttpResponseData.Text(200, "text/html; charset=utf-8", "<html><body><p>" + page + " (game server stand-in page)</p></body></html>");
        }
        return HttpResponseData.NotFound();
    }

    async Task<JsonObject> Answer(ApiRequest request, CancellationToken stop)
    {
        lock (m_calls)
        {
            m_calls.Add(request);
        }
        (int resCode, string message, string url, TimeSpan delay) fault = Faults.Take(request.Api);
        if (fault.delay != TimeSpan.Zero)
        {
            Log(request + " held back " + (fault.delay == Timeout.InfiniteTimeSpan ? "for good" : fault.delay.TotalSeconds + " s"));
            await Task.Delay(fault.delay, stop);
        }
        if (fault.resCode != 0)
        {
            Log(request + " -> " + fault.resCode + " (set by test)");
            return ErrorReply(fault.resCode, fault.message, fault.url);
        }

        ApiHandler handler;
        if (!m_router.TryGet(request.Api, out handler))
        {
            Log(request + " -> unknown API");
            return ErrorReply(ResCodes.ERROR, "unknown API " + request.Api, "");
        }
        lock (World)
        {
            ApiCall call = new ApiCall(request, World);
            try
            {
                World.Timers.Tick();
                handler(call);
            }
            catch (ApiException e)
            {
                Log(request + " -> " + e.ResCode + " " + e.Message);
                return ErrorReply(e.ResCode, e.Message, "");
            }
            Log(request + " -> 0");
            World.Save();
            JsonObject reply = new JsonObject { ["res"] = ResCodes.OK };
            // A reply carries the user's data only where its API changed it.
            if (call.UserDataOverride != null || call.Changed != UserSection.None)
            {
                reply["user_data"] = call.UserDataOverride ?? UserDataWriter.Write(World, call.Changed);
            }
            reply["client_wait"] = call.ClientWait;
            foreach (KeyValuePair<string, JsonNode> entry in call.Reply)
            {
                reply[entry.Key] = entry.Value?.DeepClone();
            }
            return reply;
        }
    }

    static JsonObject ErrorReply(int resCode, string message, string url)
    {
        JsonObject reply = new JsonObject { ["res"] = resCode, ["msg"] = message ?? "" };
        if (resCode == ResCodes.MAINTENANCE)
        {
            reply["url"] = url ?? "";
        }
        return reply;
    }

    static HttpResponseData JsonReply(JsonObject reply)
    {
        return HttpResponseData.Text(200, "application/json; charset=utf-8", Json.Write(reply));
    }

    void Log(string line)
    {
        Options.Log?.Invoke("[server] " + line);
    }
}
