/*
 * Builds the form post that sells the given heroes. Create stores the hero ids and points the base
 * class's delegates at this instance's RequestFactory and the static ResponseFactory.
 * RequestFactory hands NetworkContext.commonURL to RequestFactory_Common, which joins the ids into
 * one form field and marks the request with sessionExist and the SIM server type.
 */
using UnityEngine;

/// <summary>
/// Sells heroes of the player, with their crews.
/// </summary>
public class GameSellUserHeroesRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This array is referenced, not copied, and read when the request is built, so it must be
	/// non-null and final by then; string.Join throws on null.
	/// </summary>
	public long[] user_hero_ids;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameSellUserHeroesRequest(long[] user_hero_ids)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_hero_ids = user_hero_ids;
	}

	public static GameSellUserHeroesRequest Create(long[] user_hero_ids)
	{
		return new GameSellUserHeroesRequest(user_hero_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation, so a base without a trailing separator would run straight into
		// "game/".
		string url		= stBaseURL + "game/SellUserHeroes.do";

		WWWForm wwwform = new WWWForm();
		// Lists are sent as their values joined by underscores, for example "12_15_20".
		wwwform.AddField("user_hero_ids", string.Join("_", this.user_hero_ids));

		// "GameSellUserHeroes" is the per-class name; a copy of this class must change it together
		// with the endpoint path.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSellUserHeroes", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is read at call time, not at Create.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameSellUserHeroesResponse();
	}
}
