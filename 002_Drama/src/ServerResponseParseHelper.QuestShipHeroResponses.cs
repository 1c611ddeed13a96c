/*
 * Fills response objects from a dictionary of named server fields, with one iterator method per
 * response class. Each method makes its own StringBuilder and passes it by ref to
 * ParseClass_ServerWebResponse for the shared base fields. It then passes the same builder to one
 * typed helper per declared field, in a fixed order, and yields null after every step. Because
 * these are C# iterators, no line runs until the caller starts enumerating. A field is written
 * only once enumeration reaches its step, so the caller must run the enumerator to its end before
 * reading the target. Every helper writes straight into the target's fields through ref arguments,
 * so this code never builds a new response object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper {

	/// <summary>
	/// Parses the base fields, then reads the "areas" key as an int array into target.areas. With
	/// one extra field the enumerator yields twice, and it reports completion on the third
	/// MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserAreaResponse(Dictionary<string, object> dictionary, GameGetUserAreaResponse target) {
		// The builder is created inside the iterator body, so it is allocated on the first
		// MoveNext, not when the method is called. Each run gets its own builder, and it is shared
		// only by the helpers of that one run.
		var stringBind = new StringBuilder();
		// The base part is always parsed first, before the first yield. After a single MoveNext
		// the inherited fields of target are set while the subclass fields are still untouched.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		// When Unity's StartCoroutine drives this enumerator, each yield return null pauses until
		// the next frame. The base fields are then read on the starting frame, "areas" one frame
		// later, and the coroutine ends the frame after that.
		yield return null;
		ParseIntArray(dictionary, "areas", ref target.areas, ref stringBind);
		// This trailing yield adds one more resumption after the last field is written before
		// MoveNext returns false. Code waiting on the coroutine therefore sees it finish one step
		// after the data is complete.
		yield return null;
	}

	/// <summary>
	/// Reads "quests" as an array of SvQuestAllData through the struct-array helper. The whole
	/// array lands in target.quests in one step.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserQuestResponse(Dictionary<string, object> dictionary, GameGetUserQuestResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvQuestAllData(dictionary, "quests", ref target.quests, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads two int fields, "continue_num" and then "recovery_num". Three yields in total follow
	/// the pattern of one yield for the base plus one per field.
	/// </summary>
	public static IEnumerator ParseClass_GameNotifyBattleRecoveryResponse(Dictionary<string, object> dictionary, GameNotifyBattleRecoveryResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		// This field is written one resumption before recovery_num. A caller that stops
		// enumerating early can see continue_num set while recovery_num keeps its prior value.
		ParseInt(dictionary, "continue_num", ref target.continue_num, ref stringBind);
		yield return null;
		ParseInt(dictionary, "recovery_num", ref target.recovery_num, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "hero_data" as one SvUserHeroData through the single-struct helper, not the array
	/// helper used for list-shaped keys.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenAreaResponse(Dictionary<string, object> dictionary, GameOpenAreaResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserHeroData(dictionary, "hero_data", ref target.hero_data, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads the int "quest_id". The body matches ParseClass_GameOpenSpecialQuestResponse below
	/// line for line and differs only in the target type.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenAwakeningQuestResponse(Dictionary<string, object> dictionary, GameOpenAwakeningQuestResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Same steps as the awakening-quest parser: base fields, then "quest_id" as an int.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenSpecialQuestResponse(Dictionary<string, object> dictionary, GameOpenSpecialQuestResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseInt(dictionary, "quest_id", ref target.quest_id, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "result" as a single SvQuestResultData struct.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenTreasureBoxResponse(Dictionary<string, object> dictionary, GameOpenTreasureBoxResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads three fields in order: "enemy_ships" as SvShipAllData array, "helper_list" as
	/// SvFriendProfileData array, and "save_data" as one SvExpeditionSaveData. That gives four
	/// yields in all.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyExpeditionBattleResponse(Dictionary<string, object> dictionary, GameReadyExpeditionBattleResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBind);
		yield return null;
		ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref stringBind);
		yield return null;
		ParseStruct_SvExpeditionSaveData(dictionary, "save_data", ref target.save_data, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Parses six fields, so seven yields. Three float fields, "enemy_pos_x", "enemy_pos_y" and
	/// "enemy_dir", sit between the enemy ship array and the helper list.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyQuestBattleResponse(Dictionary<string, object> dictionary, GameReadyQuestBattleResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBind);
		yield return null;
		// The two position values and the direction each get their own step and yield, so they are
		// written on separate resumptions.
		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBind);
		yield return null;
		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBind);
		yield return null;
		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBind);
		yield return null;
		ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Only the base fields are read; no subclass field of the target is written here.
	/// </summary>
	public static IEnumerator ParseClass_GameResetUserExpeditionResponse(Dictionary<string, object> dictionary, GameResetUserExpeditionResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "quest_battle_id" as a long, then "enemy_ships" as an array. It then reads
	/// "friend_hero" as one SvSoldierTeamObj, not as an array.
	/// </summary>
	public static IEnumerator ParseClass_GameStartExpeditionBattleResponse(Dictionary<string, object> dictionary, GameStartExpeditionBattleResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseLong(dictionary, "quest_battle_id", ref target.quest_battle_id, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBind);
		yield return null;
		ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// The largest parser in this group: eight fields after the base, so nine yields. It reads the
	/// battle id, enemy ships and the three enemy placement floats. Then it reads "friend_hero",
	/// "victory_conditions" as an SvVictoryCondition array, and "sp_ship_num" as an int.
	/// </summary>
	public static IEnumerator ParseClass_GameStartQuestBattleResponse(Dictionary<string, object> dictionary, GameStartQuestBattleResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseLong(dictionary, "quest_battle_id", ref target.quest_battle_id, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "enemy_ships", ref target.enemy_ships, ref stringBind);
		yield return null;
		ParseFloat(dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref stringBind);
		yield return null;
		ParseFloat(dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref stringBind);
		yield return null;
		ParseFloat(dictionary, "enemy_dir", ref target.enemy_dir, ref stringBind);
		yield return null;
		ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref stringBind);
		yield return null;
		ParseStructArray_SvVictoryCondition(dictionary, "victory_conditions", ref target.victory_conditions, ref stringBind);
		yield return null;
		// This is the last field written, so target.sp_ship_num is set only on the final data
		// step, one resumption before completion.
		ParseInt(dictionary, "sp_ship_num", ref target.sp_ship_num, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads two arrays, "shop_items" and "premium_items", then "refresh_unix_time" as a long and
	/// "is_renewed" as an int.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserDecorationPointShopLineupResponse(Dictionary<string, object> dictionary, GameGetUserDecorationPointShopLineupResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvUserDecoPointShopItem(dictionary, "shop_items", ref target.shop_items, ref stringBind);
		yield return null;
		ParseStructArray_SvUserPremiumItemData(dictionary, "premium_items", ref target.premium_items, ref stringBind);
		yield return null;
		ParseLong(dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref stringBind);
		yield return null;
		// "is_renewed" goes through the int helper, so the target field holds an int rather than a
		// bool.
		ParseInt(dictionary, "is_renewed", ref target.is_renewed, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Shares several keys with the decoration-shop parser but reads "refresh_unix_time" first. It
	/// then reads the scout item array, the "scout_crew_datas" crew array, premium items, and the
	/// ints "is_renewed" and "reset_cp".
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserScoutLineupResponse(Dictionary<string, object> dictionary, GameGetUserScoutLineupResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseLong(dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref stringBind);
		yield return null;
		ParseStructArray_SvUserScoutItemData(dictionary, "scout_items", ref target.scout_items, ref stringBind);
		yield return null;
		ParseStructArray_SvUserCrewData(dictionary, "scout_crew_datas", ref target.scout_crew_datas, ref stringBind);
		yield return null;
		ParseStructArray_SvUserPremiumItemData(dictionary, "premium_items", ref target.premium_items, ref stringBind);
		yield return null;
		ParseInt(dictionary, "is_renewed", ref target.is_renewed, ref stringBind);
		yield return null;
		ParseInt(dictionary, "reset_cp", ref target.reset_cp, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GamePurchaseDecorationPointShopItemResponse(Dictionary<string, object> dictionary, GamePurchaseDecorationPointShopItemResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "result" as one SvUserPremiumItemData. The same key name is read as an
	/// SvQuestResultData in the treasure-box parser, so the shape behind a key depends on the
	/// response class.
	/// </summary>
	public static IEnumerator ParseClass_GamePurchasePremiumItemResponse(Dictionary<string, object> dictionary, GamePurchasePremiumItemResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserPremiumItemData(dictionary, "result", ref target.result, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads a subset of the lineup fields: "scout_items", "scout_crew_datas" and "reset_cp". The
	/// refresh time, premium items and "is_renewed" are not read here, so any such fields on this
	/// target keep their prior values.
	/// </summary>
	public static IEnumerator ParseClass_GameResetUserScoutLineupResponse(Dictionary<string, object> dictionary, GameResetUserScoutLineupResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvUserScoutItemData(dictionary, "scout_items", ref target.scout_items, ref stringBind);
		yield return null;
		ParseStructArray_SvUserCrewData(dictionary, "scout_crew_datas", ref target.scout_crew_datas, ref stringBind);
		yield return null;
		ParseInt(dictionary, "reset_cp", ref target.reset_cp, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "hero" as one SvUserHeroData, then "used_item" as one SvItemData.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUseWantedPosterResponse(Dictionary<string, object> dictionary, GameScoutUseWantedPosterResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBind);
		yield return null;
		ParseStruct_SvItemData(dictionary, "used_item", ref target.used_item, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "crew" as one SvUserCrewData.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUserCrewResponse(Dictionary<string, object> dictionary, GameScoutUserCrewResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "hero" as one SvUserHeroData; the shape matches the evolve and unit-communication
	/// parsers.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUserHeroResponse(Dictionary<string, object> dictionary, GameScoutUserHeroResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUserItemResponse(Dictionary<string, object> dictionary, GameScoutUserItemResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgUserShipResponse(Dictionary<string, object> dictionary, DbgDbgUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameResponse(Dictionary<string, object> dictionary, GameResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "user_ship_id" through the long helper.
	/// </summary>
	public static IEnumerator ParseClass_GameBuildUserShipResponse(Dictionary<string, object> dictionary, GameBuildUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "user_ship_obj_id" through the long helper.
	/// </summary>
	public static IEnumerator ParseClass_GameBuildUserShipObjResponse(Dictionary<string, object> dictionary, GameBuildUserShipObjResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseLong(dictionary, "user_ship_obj_id", ref target.user_ship_obj_id, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameCancelUserShipResponse(Dictionary<string, object> dictionary, GameCancelUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameCancelUserShipObjResponse(Dictionary<string, object> dictionary, GameCancelUserShipObjResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "ships" as an SvShipAllData array, then "soldiers" as an SvSoldierTeamObj array.
	/// </summary>
	public static IEnumerator ParseClass_GameGetDefenseUserShipResponse(Dictionary<string, object> dictionary, GameGetDefenseUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBind);
		yield return null;
		ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "ships" as an SvShipAllData array; the same steps appear in the immediate-build and
	/// upgrade parsers.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserShipResponse(Dictionary<string, object> dictionary, GameGetUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "ships" as an SvShipAllData array.
	/// </summary>
	public static IEnumerator ParseClass_GameImmediateBuildUserShipResponse(Dictionary<string, object> dictionary, GameImmediateBuildUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameImmediateBuildUserShipObjResponse(Dictionary<string, object> dictionary, GameImmediateBuildUserShipObjResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameMoveUserShipResponse(Dictionary<string, object> dictionary, GameMoveUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameMoveUserShipObjResponse(Dictionary<string, object> dictionary, GameMoveUserShipObjResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameNotifyShipDisplayResponse(Dictionary<string, object> dictionary, GameNotifyShipDisplayResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameSetDefenseFormationResponse(Dictionary<string, object> dictionary, GameSetDefenseFormationResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameSetUserFormationResponse(Dictionary<string, object> dictionary, GameSetUserFormationResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "ships" as an SvShipAllData array.
	/// </summary>
	public static IEnumerator ParseClass_GameUpgradeUserShipResponse(Dictionary<string, object> dictionary, GameUpgradeUserShipResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameUpgradeUserShipObjResponse(Dictionary<string, object> dictionary, GameUpgradeUserShipObjResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgUserHeroResponse(Dictionary<string, object> dictionary, DbgDbgUserHeroResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "is_great_success" as an int, then "hero" as an SvUserHeroData array. Here "hero" is a
	/// list, while the evolve parser below reads the same key as a single struct.
	/// </summary>
	public static IEnumerator ParseClass_GameCombineResponse(Dictionary<string, object> dictionary, GameCombineResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseInt(dictionary, "is_great_success", ref target.is_great_success, ref stringBind);
		yield return null;
		ParseStructArray_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "hero" as one SvUserHeroData, unlike the array read of the same key in the combine
	/// parser.
	/// </summary>
	public static IEnumerator ParseClass_GameEvolveResponse(Dictionary<string, object> dictionary, GameEvolveResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameFireUserCrewsResponse(Dictionary<string, object> dictionary, GameFireUserCrewsResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameFireUserHerosResponse(Dictionary<string, object> dictionary, GameFireUserHerosResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "teams" as an SvSoldierFormation array.
	/// </summary>
	public static IEnumerator ParseClass_GameGetFormationTeamListResponse(Dictionary<string, object> dictionary, GameGetFormationTeamListResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvSoldierFormation(dictionary, "teams", ref target.teams, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "soldiers" as an SvSoldierTeamObj array; the body is the same as the soldier-formation
	/// parser that follows.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserSoldierResponse(Dictionary<string, object> dictionary, GameGetUserSoldierResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "soldiers" as an SvSoldierTeamObj array.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserSoldierFormationResponse(Dictionary<string, object> dictionary, GameGetUserSoldierFormationResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameLockFavoriteHeroResponse(Dictionary<string, object> dictionary, GameLockFavoriteHeroResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenDramaEncountResponse(Dictionary<string, object> dictionary, GameOpenDramaEncountResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "hero" as one SvUserHeroData.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenUnitCommunicationResponse(Dictionary<string, object> dictionary, GameOpenUnitCommunicationResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "team" as one SvSoldierTeamObj, the single-struct form of the type that other parsers
	/// read as arrays under "soldiers".
	/// </summary>
	public static IEnumerator ParseClass_GamePutUserCrewsResponse(Dictionary<string, object> dictionary, GamePutUserCrewsResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvSoldierTeamObj(dictionary, "team", ref target.team, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GamePutUserHeroResponse(Dictionary<string, object> dictionary, GamePutUserHeroResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GamePutUserHeroesResponse(Dictionary<string, object> dictionary, GamePutUserHeroesResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameReleaseUserCrewsResponse(Dictionary<string, object> dictionary, GameReleaseUserCrewsResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "total_price" as an int.
	/// </summary>
	public static IEnumerator ParseClass_GameSellUserCrewsResponse(Dictionary<string, object> dictionary, GameSellUserCrewsResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseInt(dictionary, "total_price", ref target.total_price, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads two int totals, "total_hero_price" and then "total_crew_price", each on its own step.
	/// </summary>
	public static IEnumerator ParseClass_GameSellUserHeroesResponse(Dictionary<string, object> dictionary, GameSellUserHeroesResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseInt(dictionary, "total_hero_price", ref target.total_hero_price, ref stringBind);
		yield return null;
		ParseInt(dictionary, "total_crew_price", ref target.total_crew_price, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameSetLeaderResponse(Dictionary<string, object> dictionary, GameSetLeaderResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameTakeUserHeroResponse(Dictionary<string, object> dictionary, GameTakeUserHeroResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "crew" as one SvUserCrewData.
	/// </summary>
	public static IEnumerator ParseClass_GameUpgradeUserCrewResponse(Dictionary<string, object> dictionary, GameUpgradeUserCrewResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgClearUserQuestResponse(Dictionary<string, object> dictionary, DbgDbgClearUserQuestResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Reads "param" as one SvUserParam.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgConsumeResourceResponse(Dictionary<string, object> dictionary, DbgDbgConsumeResourceResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
		ParseStruct_SvUserParam(dictionary, "param", ref target.param, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgInitAccountResponse(Dictionary<string, object> dictionary, DbgDbgInitAccountResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgRankingCommandResponse(Dictionary<string, object> dictionary, DbgDbgRankingCommandResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}

	/// <summary>
	/// Base fields only. As in every method here, the lone yield means one resumption is still
	/// needed after the base parse before the enumerator completes.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgUserAdditionShortcutResponse(Dictionary<string, object> dictionary, DbgDbgUserAdditionShortcutResponse target) {
		var stringBind = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref stringBind);
		yield return null;
	}
}
