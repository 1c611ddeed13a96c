/*
 * Builds the form post that scouts with one wanted-poster item, identified only by item_id. Create
 * runs the private constructor, which binds RequestFactory and ResponseFactory into the base
 * class's delegates. RequestFactory supplies NetworkContext.commonURL, and RequestFactory_Common
 * appends the endpoint path, adds the single form field and sets sessionExist and the SIM server
 * type.
 */
using UnityEngine;

/// <summary>
/// Scouts a hero with a wanted poster item.
/// </summary>
public class GameScoutUseWantedPosterRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This value is read when the request is built, not at Create; e.g. 301 is posted as
	/// item_id=301.
	/// </summary>
	public int item_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameScoutUseWantedPosterRequest(int item_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.item_id = item_id;
	}

	public static GameScoutUseWantedPosterRequest Create(int item_id)
	{
		return new GameScoutUseWantedPosterRequest(item_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/ScoutUseWantedPoster.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("item_id", this.item_id.ToString());

		// "GameScoutUseWantedPoster" is a per-class literal, so a class copied from this one needs
		// it changed along with the endpoint path.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameScoutUseWantedPoster", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Passing another base to RequestFactory_Common is the only way to send this request
		// elsewhere.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameScoutUseWantedPosterResponse();
	}
}
