/*
 * Builds the request that opens a unit communication event for one of the player's heroes. Create
 * passes the event id and the hero's user id to the constructor, which stores them and registers
 * this instance's RequestFactory and the static ResponseFactory with the base class.
 * RequestFactory supplies NetworkContext.commonURL, and RequestFactory_Common posts both ids as
 * form fields to game/OpenUnitCommunication.do on the SIM server with a session required.
 */
using UnityEngine;

/// <summary>
/// Opens a unit communication event of a hero.
/// </summary>
public class GameOpenUnitCommunicationRequest : ServerWebRequestFunctions
{
	public int unit_commu_id;

	/// <summary>
	/// This field is a long while unit_commu_id is an int, but both are sent as decimal text, so
	/// the form carries no difference in type.
	/// </summary>
	public long user_hero_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameOpenUnitCommunicationRequest(int unit_commu_id, long user_hero_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.unit_commu_id = unit_commu_id;
		this.user_hero_id = user_hero_id;
	}

	public static GameOpenUnitCommunicationRequest Create(int unit_commu_id, long user_hero_id)
	{
		return new GameOpenUnitCommunicationRequest(unit_commu_id, user_hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/OpenUnitCommunication.do";

		WWWForm wwwform = new WWWForm();
		// Each value becomes its own form field named after it; for example, unit_commu_id 3 and
		// user_hero_id 1001 are sent as "3" and "1001".
		wwwform.AddField("unit_commu_id", this.unit_commu_id.ToString());
		wwwform.AddField("user_hero_id", this.user_hero_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenUnitCommunication", funcs);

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
		return new GameOpenUnitCommunicationResponse();
	}
}
