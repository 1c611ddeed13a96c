/*
 * Builds the form post that starts an expedition battle. Create stores the quest, ship list and
 * helper, and binds this instance's RequestFactory and the static ResponseFactory into the base
 * class. RequestFactory supplies NetworkContext.commonURL, and RequestFactory_Common writes the
 * three fields and sets sessionExist and the SIM server type in an object initializer. The reply
 * is parsed into GameStartExpeditionBattleResponse.
 */
using UnityEngine;

/// <summary>
/// Request for game/StartExpeditionBattle.do: starts the expedition quest with the sortied ships (user
/// ship ids "_"-joined) and the helper whose hero comes along (0: none).
/// </summary>
public class GameStartExpeditionBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	/// <summary>
	/// The caller passes this already joined; it goes out unchanged, with no check of its format.
	/// </summary>
	public string user_ship_ids;

	/// <summary>
	/// The helper id is posted as decimal text like the other ints, so the no-helper case goes out
	/// as helper_user_id=0.
	/// </summary>
	public int helper_user_id;

	private GameStartExpeditionBattleRequest(int quest_id, string user_ship_ids, int helper_user_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_id = quest_id;
		this.user_ship_ids = user_ship_ids;
		this.helper_user_id = helper_user_id;
	}

	public static GameStartExpeditionBattleRequest Create(int quest_id, string user_ship_ids, int helper_user_id)
	{
		return new GameStartExpeditionBattleRequest(quest_id, user_ship_ids, helper_user_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/StartExpeditionBattle.do";
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("quest_id", quest_id.ToString());
		wWWForm.AddField("user_ship_ids", user_ship_ids);
		// The fields are posted in order quest_id, user_ship_ids, helper_user_id; e.g. quest 3,
		// ships "11_12", no helper.
		wWWForm.AddField("helper_user_id", helper_user_id.ToString());
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameStartExpeditionBattle", funcs)
		{
			sessionExist = true, 
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// This wrapper always uses commonURL, read at call time.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameStartExpeditionBattleResponse();
	}
}
