/*
 * Builds the request that marks PvP log entries as read. Create hands the id array to the
 * constructor, which keeps it and registers this instance's RequestFactory and the static
 * ResponseFactory with the base class. When the request is built, RequestFactory supplies
 * NetworkContext.commonURL, and RequestFactory_Common flattens the ids into one form field and
 * posts it to game/OpenPvPLog.do on the SIM server with a session required.
 */
using UnityEngine;

/// <summary>
/// Marks PvP log entries as read.
/// </summary>
public class GameOpenPvPLogRequest : ServerWebRequestFunctions
{
	public long[] read_ids;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameOpenPvPLogRequest(long[] read_ids)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		// Only the array reference is stored, not a copy, so changes the caller makes to the array
		// before the request is built change the ids that are sent.
		this.read_ids = read_ids;
	}

	public static GameOpenPvPLogRequest Create(long[] read_ids)
	{
		return new GameOpenPvPLogRequest(read_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/OpenPvPLog.do";

		WWWForm wwwform = new WWWForm();
		// Lists are sent as their values joined by underscores, for example "12_15_20".
		wwwform.AddField("read_ids", string.Join("_", this.read_ids));

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenPvPLog", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenPvPLogResponse();
	}
}
