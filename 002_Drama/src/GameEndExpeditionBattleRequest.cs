/*
 * Reports the end of an expedition battle to game/EndExpeditionBattle.do as a form of nine fields,
 * and pairs the call with GameEndExpeditionBattleResponse. Callers must go through Create because
 * the constructor is private. The constructor copies every argument into a public field and
 * registers RequestFactory and ResponseFactory as delegates. RequestFactory supplies
 * NetworkContext.commonURL, and RequestFactory_Common reads the fields only when it builds the
 * request. A field changed after Create but before that build is therefore the value that gets
 * sent.
 */
using UnityEngine;

public class GameEndExpeditionBattleRequest : ServerWebRequestFunctions
{
	public long quest_battle_id;

	public int is_success;

	public int point;

	public string my_ship_basic_facility_hp;

	public string my_ship_add_facility_hp;

	public string my_hero_data;

	public string enemy_ship_basic_facility_hp;

	public string enemy_ship_add_facility_hp;

	public string enemy_hero_data;

	private GameEndExpeditionBattleRequest(long quest_battle_id, int is_success, int point, string my_ship_basic_facility_hp, string my_ship_add_facility_hp, string my_hero_data, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data)
	{
		// Binding the factories here ties this instance to its URL, form and reply type before any
		// caller can use it.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_battle_id = quest_battle_id;
		this.is_success = is_success;
		this.point = point;
		this.my_ship_basic_facility_hp = my_ship_basic_facility_hp;
		this.my_ship_add_facility_hp = my_ship_add_facility_hp;
		this.my_hero_data = my_hero_data;
		this.enemy_ship_basic_facility_hp = enemy_ship_basic_facility_hp;
		this.enemy_ship_add_facility_hp = enemy_ship_add_facility_hp;
		this.enemy_hero_data = enemy_hero_data;
	}

	public static GameEndExpeditionBattleRequest Create(long quest_battle_id, int is_success, int point, string my_ship_basic_facility_hp, string my_ship_add_facility_hp, string my_hero_data, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data)
	{
		return new GameEndExpeditionBattleRequest(quest_battle_id, is_success, point, my_ship_basic_facility_hp, my_ship_add_facility_hp, my_hero_data, enemy_ship_basic_facility_hp, enemy_ship_add_facility_hp, enemy_hero_data);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/EndExpeditionBattle.do";
		WWWForm wWWForm = new WWWForm();
		// Numeric fields go through ToString, so the server receives decimal text, and is_success
		// is sent as an int, not a bool.
		wWWForm.AddField("quest_battle_id", quest_battle_id.ToString());
		wWWForm.AddField("is_success", is_success.ToString());
		wWWForm.AddField("point", point.ToString());
		// The hp and hero data strings are posted exactly as given, so any format inside them is
		// set by the caller.
		wWWForm.AddField("my_ship_basic_facility_hp", my_ship_basic_facility_hp);
		wWWForm.AddField("my_ship_add_facility_hp", my_ship_add_facility_hp);
		wWWForm.AddField("my_hero_data", my_hero_data);
		wWWForm.AddField("enemy_ship_basic_facility_hp", enemy_ship_basic_facility_hp);
		wWWForm.AddField("enemy_ship_add_facility_hp", enemy_ship_add_facility_hp);
		wWWForm.AddField("enemy_hero_data", enemy_hero_data);
		// The same name is set as __type in GameEndExpeditionBattleResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEndExpeditionBattle", funcs)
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
		return new GameEndExpeditionBattleResponse();
	}
}
