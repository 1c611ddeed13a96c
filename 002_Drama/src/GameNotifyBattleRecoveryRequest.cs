/*
 * Sends a battle id and a recovery type to game/NotifyBattleRecovery.do and pairs the call with
 * GameNotifyBattleRecoveryResponse. Create is the only entry point, because the constructor is
 * private. The constructor stores both values and registers RequestFactory and ResponseFactory as
 * delegates. When RequestFactory runs, it passes NetworkContext.commonURL to
 * RequestFactory_Common, which reads the two fields at that moment and writes them into the form.
 */
using UnityEngine;

public class GameNotifyBattleRecoveryRequest : ServerWebRequestFunctions
{
	public long quest_battle_id;

	public int recovery_type;

	private GameNotifyBattleRecoveryRequest(long quest_battle_id, int recovery_type)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_battle_id = quest_battle_id;
		this.recovery_type = recovery_type;
	}

	public static GameNotifyBattleRecoveryRequest Create(long quest_battle_id, int recovery_type)
	{
		return new GameNotifyBattleRecoveryRequest(quest_battle_id, recovery_type);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/NotifyBattleRecovery.do";
		WWWForm wWWForm = new WWWForm();
		// Both numbers are sent as ToString text, so a quest_battle_id of 1234567890123 is sent as
		// 1234567890123, and the long keeps ids past the int range intact.
		wWWForm.AddField("quest_battle_id", quest_battle_id.ToString());
		wWWForm.AddField("recovery_type", recovery_type.ToString());
		// The name matches the __type of GameNotifyBattleRecoveryResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameNotifyBattleRecovery", funcs)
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
		return new GameNotifyBattleRecoveryResponse();
	}
}
