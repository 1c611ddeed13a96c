/*
 * Builds the server call that combines one hero with material heroes, items and medal items.
 * Create runs the private constructor, which hooks RequestFactory and ResponseFactory into the
 * base class delegates and stores the arrays. RequestFactory then passes NetworkContext.commonURL
 * to RequestFactory_Common, which flattens each array into one form field, adds is_tutorial and
 * campaign_id, and returns the ServerWebRequest. ResponseFactory supplies an empty
 * GameCombineResponse for the reply.
 */
using UnityEngine;

/// <summary>
/// Trains a hero by feeding it other heroes and items.
/// </summary>
public class GameCombineRequest : ServerWebRequestFunctions
{
	public long user_hero_id;

	public long[] material_user_hero_ids;

	public int[] item_ids;

	public int[] medal_item_ids;

	public int is_tutorial;

	public int campaign_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameCombineRequest(long user_hero_id, long[] material_user_hero_ids, int[] item_ids, int[] medal_item_ids, int is_tutorial, int campaign_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_hero_id = user_hero_id;
		// Arrays are kept by reference, not copied, so editing the caller's array before
		// RequestFactory runs changes what is sent.
		this.material_user_hero_ids = material_user_hero_ids;
		this.item_ids = item_ids;
		this.medal_item_ids = medal_item_ids;
		this.is_tutorial = is_tutorial;
		this.campaign_id = campaign_id;
	}

	public static GameCombineRequest Create(long user_hero_id, long[] material_user_hero_ids, int[] item_ids, int[] medal_item_ids, int is_tutorial, int campaign_id)
	{
		return new GameCombineRequest(user_hero_id, material_user_hero_ids, item_ids, medal_item_ids, is_tutorial, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/Combine.do";

		WWWForm wwwform = new WWWForm();
		// Lists are sent as their values joined by underscores, for example "12_15_20".
		wwwform.AddField("user_hero_id", this.user_hero_id.ToString());
		// An empty array joins to an empty value. A null array makes string.Join throw here, when
		// the request is built, rather than in Create.
		wwwform.AddField("material_user_hero_ids", string.Join("_", this.material_user_hero_ids));
		wwwform.AddField("item_ids", string.Join("_", this.item_ids));
		wwwform.AddField("medal_item_ids", string.Join("_", this.medal_item_ids));
		// is_tutorial is sent as its digits, so 1 goes out as "1" and 0 as "0".
		wwwform.AddField("is_tutorial", this.is_tutorial.ToString());
		wwwform.AddField("campaign_id", this.campaign_id.ToString());

		// The name "GameCombine" given here is the same string that GameCombineResponse stores in
		// __type.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCombine", funcs);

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
		return new GameCombineResponse();
	}
}
