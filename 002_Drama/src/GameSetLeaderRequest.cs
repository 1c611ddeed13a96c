/*
 * Builds the form post that makes one hero the leader. It has no RequestFactory_Common, so
 * RequestFactory builds the URL straight from NetworkContext.commonURL. Create wires that method
 * and the static ResponseFactory into the base class's delegates.
 */
using UnityEngine;

/// <summary>
/// Makes a hero the player's leader.
/// </summary>
public class GameSetLeaderRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The long id is posted as decimal text; e.g. 90001 gives user_hero_id=90001.
	/// </summary>
	public long user_hero_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameSetLeaderRequest(long user_hero_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_hero_id = user_hero_id;
	}

	public static GameSetLeaderRequest Create(long user_hero_id)
	{
		return new GameSetLeaderRequest(user_hero_id);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL is read on each call and must end with the separator, because the path is
		// appended as is.
		string url = NetworkContext.commonURL + "game/SetLeader.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("user_hero_id", this.user_hero_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetLeader", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameSetLeaderResponse();
	}
}
