/*
 * Builds the form post that sets which heroes defend one ship. Create wires this instance's
 * RequestFactory and the static ResponseFactory into the base class. RequestFactory hands
 * NetworkContext.commonURL to RequestFactory_Common, which posts the ship id and the hero list and
 * sets sessionExist and the SIM server type through an object initializer.
 */
using UnityEngine;

/// <summary>
/// Request for game/SetDefenseFormation.do: the heroes (user hero ids "_"-joined, empty for none)
/// that defend the ship in PvP.
/// </summary>
public class GameSetDefenseFormationRequest : ServerWebRequestFunctions
{
	public long user_ship_id;

	/// <summary>
	/// Unlike the sell and release requests, this list arrives already joined, so the caller
	/// formats it; e.g. ids 7 and 9 become "7_9".
	/// </summary>
	public string user_hero_ids;

	private GameSetDefenseFormationRequest(long user_ship_id, string user_hero_ids)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.user_ship_id = user_ship_id;
		this.user_hero_ids = user_hero_ids;
	}

	public static GameSetDefenseFormationRequest Create(long user_ship_id, string user_hero_ids)
	{
		return new GameSetDefenseFormationRequest(user_ship_id, user_hero_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/SetDefenseFormation.do";
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("user_ship_id", user_ship_id.ToString());
		// The string is posted unchanged, and its format is not checked here.
		wWWForm.AddField("user_hero_ids", user_hero_ids);
		// The initializer sets both properties right after the constructor runs, the same as
		// assigning them one by one before returning.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetDefenseFormation", funcs)
		{
			sessionExist = true, 
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameSetDefenseFormationResponse();
	}
}
