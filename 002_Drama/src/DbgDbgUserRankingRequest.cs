/*
 * Builds a debug request that posts user_id and point to the sim server's ranking endpoint. Create
 * stores both values, and the constructor wires the instance RequestFactory and the static
 * ResponseFactory into the base delegates.
 */
using UnityEngine;

/// <summary>
/// Debug: sets a player's ranking points.
/// </summary>
public class DbgDbgUserRankingRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The player is named explicitly by user_id, a long that is sent in full as decimal text.
	/// </summary>
	public long user_id;

	public int point;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgUserRankingRequest(long user_id, int point)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
		this.point = point;
	}

	public static DbgDbgUserRankingRequest Create(long user_id, int point)
	{
		return new DbgDbgUserRankingRequest(user_id, point);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Always NetworkContext.commonURL, since this class has no RequestFactory_Common that
		// takes another base URL.
		string url = NetworkContext.commonURL + "dbg/DbgUserRanking.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("user_id", this.user_id.ToString());
		// point goes as decimal text, so 1500 is sent as "1500".
		wwwform.AddField("point", this.point.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserRanking", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserRankingResponse();
	}
}
