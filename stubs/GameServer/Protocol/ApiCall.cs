// Stand-in for the game server's handling of one API call: the request, the world it changes, the reply
// keys the API adds and the user_data sections it changed.
using System.Text.Json.Nodes;
using GameServer.State;

namespace GameServer.Protocol;

public delegate void ApiHandler(ApiCall call);

public sealed class ApiCall
{
    public ApiCall(ApiRequest request, World world)
    {
        Request = request;
        World = world;
    }

    public ApiRequest Request { get; }
    public World World { get; }

    public PlayerState State
    {
        get { return World.State; }
    }

    /// <summary>The reply's own keys (beside res, user_data and client_wait).</summary>
    public JsonObject Reply { get; } = new JsonObject();

    public UserSection Changed { get; private set; }

    /// <summary>Frames the client waits before its next request (the reply's client_wait).</summary>
    public int ClientWait { get; set; }

    /// <summary>Puts a reply key: a model, a list of models, a number or a string.</summary>
    public void Set(string key, object value)
    {
        Reply[key] = Json.ToNode(value);
    }

    /// <summary>A user_data written by the API itself (another player's island) instead of the player's sections.</summary>
    public JsonObject UserDataOverride { get; private set; }

    public void OverrideUserData(JsonObject userData)
    {
        UserDataOverride = userData;
    }

    /// <summary>Marks user_data sections to send (the API changed them, or the client reads them next).</summary>
    public void Changes(UserSection sections)
    {
        Changed |= sections;
    }
}
