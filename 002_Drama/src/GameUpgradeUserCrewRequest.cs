/*
 * Builds the server call that upgrades one of the player's crews. Create keeps the crew id; the
 * constructor registers RequestFactory and the static ResponseFactory with the base class as
 * delegates, and the base calls them to make the outgoing request and a blank
 * GameUpgradeUserCrewResponse for the reply. The request posts the id as one form field to
 * game/UpgradeUserCrew.do, with sessionExist set and the SIM server type.
 */
using UnityEngine;

/// <summary>
/// Reinforces one crew of the player.
/// </summary>
public class GameUpgradeUserCrewRequest : ServerWebRequestFunctions
{
	public long user_crew_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameUpgradeUserCrewRequest(long user_crew_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_crew_id = user_crew_id;
	}

	public static GameUpgradeUserCrewRequest Create(long user_crew_id)
	{
		return new GameUpgradeUserCrewRequest(user_crew_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is added, so stBaseURL must already end where the path can follow.
		string url		= stBaseURL + "game/UpgradeUserCrew.do";

		WWWForm wwwform = new WWWForm();
		// Sent as decimal text; a crew id of 1234 becomes the field value "1234".
		wwwform.AddField("user_crew_id", this.user_crew_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserCrew", funcs);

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
		return new GameUpgradeUserCrewResponse();
	}
}
