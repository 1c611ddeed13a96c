/*
 * Builds the form post that renews the scout lineup for one campaign. Unlike its sibling requests
 * it has no RequestFactory_Common, so RequestFactory builds the URL from NetworkContext.commonURL
 * itself and this request can't be aimed at another base URL. Create wires that method and the
 * static ResponseFactory into the base class's delegates.
 */
using UnityEngine;

/// <summary>
/// Renews the scout shop's lineup for gems, at the campaign's price.
/// </summary>
public class GameResetUserScoutLineupRequest : ServerWebRequestFunctions
{
	public int campaign_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameResetUserScoutLineupRequest(int campaign_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.campaign_id = campaign_id;
	}

	public static GameResetUserScoutLineupRequest Create(int campaign_id)
	{
		return new GameResetUserScoutLineupRequest(campaign_id);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL is read each time the request is built, and the path is appended as is, so the
		// base must end with the separator.
		string url = NetworkContext.commonURL + "game/ResetUserScoutLineup.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("campaign_id", this.campaign_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameResetUserScoutLineup", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameResetUserScoutLineupResponse();
	}
}
