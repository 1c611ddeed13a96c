/*
 * Builds the form post that releases the given crews from their heroes. Create runs the private
 * constructor, which stores the crew ids and wires two base-class delegates. One is
 * RequestFactory, bound to this instance, which supplies NetworkContext.commonURL and lets
 * RequestFactory_Common build the ServerWebRequest. The other is the static ResponseFactory, which
 * makes a new GameReleaseUserCrewsResponse.
 */
using UnityEngine;

/// <summary>
/// Takes crews off the hero they are assigned to.
/// </summary>
public class GameReleaseUserCrewsRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The array is held by reference and read only when the request is built, so edits to it after
	/// Create still show up in the posted value. It must not be null by then, because string.Join
	/// throws on null.
	/// </summary>
	public long[] user_crew_ids;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameReleaseUserCrewsRequest(long[] user_crew_ids)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_crew_ids = user_crew_ids;
	}

	public static GameReleaseUserCrewsRequest Create(long[] user_crew_ids)
	{
		return new GameReleaseUserCrewsRequest(user_crew_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is joined by plain concatenation, so stBaseURL must already end with the
		// separator.
		string url		= stBaseURL + "game/ReleaseUserCrews.do";

		WWWForm wwwform = new WWWForm();
		// Lists are sent as their values joined by underscores, for example "12_15_20".
		wwwform.AddField("user_crew_ids", string.Join("_", this.user_crew_ids));

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReleaseUserCrews", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// This wrapper always uses NetworkContext.commonURL; only a direct call to
		// RequestFactory_Common can pass another base.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReleaseUserCrewsResponse();
	}
}
