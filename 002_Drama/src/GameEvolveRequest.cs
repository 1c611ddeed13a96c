/*
 * Builds the Evolve call for one hero, sending user_hero_id plus arrays of material hero ids and
 * item ids. Create runs the private constructor, which hooks RequestFactory and ResponseFactory
 * into the base class delegates. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which joins each array into one form field and returns the
 * ServerWebRequest, and ResponseFactory supplies an empty GameEvolveResponse.
 */
using UnityEngine;

/// <summary>
/// Evolves a hero, using up other heroes and items.
/// </summary>
public class GameEvolveRequest : ServerWebRequestFunctions
{
	public long user_hero_id;

	public long[] material_user_hero_ids;

	public int[] item_ids;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameEvolveRequest(long user_hero_id, long[] material_user_hero_ids, int[] item_ids)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_hero_id = user_hero_id;
		// The arrays are stored by reference and read only when the form is built, so any later
		// edits by the caller are what gets sent.
		this.material_user_hero_ids = material_user_hero_ids;
		this.item_ids = item_ids;
	}

	public static GameEvolveRequest Create(long user_hero_id, long[] material_user_hero_ids, int[] item_ids)
	{
		return new GameEvolveRequest(user_hero_id, material_user_hero_ids, item_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/Evolve.do";

		WWWForm wwwform = new WWWForm();
		// Lists are sent as their values joined by underscores, for example "12_15_20".
		wwwform.AddField("user_hero_id", this.user_hero_id.ToString());
		wwwform.AddField("material_user_hero_ids", string.Join("_", this.material_user_hero_ids));
		// Both arrays must be non-null by this point, since string.Join throws on null. An empty
		// array sends an empty value, and [7, 9] sends "7_9".
		wwwform.AddField("item_ids", string.Join("_", this.item_ids));

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEvolve", funcs);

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
		return new GameEvolveResponse();
	}
}
