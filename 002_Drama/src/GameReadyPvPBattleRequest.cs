/*
 * Builds the request that looks for a PvP opponent. Create passes the defence log id and the ready
 * count to the constructor, which stores them and registers this instance's RequestFactory and the
 * static ResponseFactory with the base class. RequestFactory supplies NetworkContext.commonURL,
 * and RequestFactory_Common posts both values as form fields to game/ReadyPvPBattle.do on the SIM
 * server with a session required.
 */
using UnityEngine;

/// <summary>
/// Looks for a PvP opponent; defence_log_id names the defence to avenge, 0 for a new match.
/// </summary>
public class GameReadyPvPBattleRequest : ServerWebRequestFunctions
{
	public long defence_log_id;

	/// <summary>
	/// This value is sent as decimal text beside defence_log_id, and this class itself never
	/// changes it after construction.
	/// </summary>
	public int ready_count;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameReadyPvPBattleRequest(long defence_log_id, int ready_count)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.defence_log_id = defence_log_id;
		this.ready_count = ready_count;
	}

	public static GameReadyPvPBattleRequest Create(long defence_log_id, int ready_count)
	{
		return new GameReadyPvPBattleRequest(defence_log_id, ready_count);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/ReadyPvPBattle.do";

		WWWForm wwwform = new WWWForm();
		// A defence_log_id of 0 is sent as "0" like any other value; this class does not branch on
		// it.
		wwwform.AddField("defence_log_id", this.defence_log_id.ToString());
		wwwform.AddField("ready_count", this.ready_count.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyPvPBattle", funcs);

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
		return new GameReadyPvPBattleResponse();
	}
}
