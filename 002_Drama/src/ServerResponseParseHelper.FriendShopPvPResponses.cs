/*
 * Fills typed server response objects from a string-keyed dictionary of objects, with one iterator
 * method per response type. Every method first passes the dictionary and target to
 * ParseClass_ServerWebResponse for the shared fields. It then reads its own keys in a fixed order
 * through ParseInt, ParseLong, ParseString or a struct or struct-array helper, writing each value
 * into a target field by reference. A yield return null follows every step, so each MoveNext runs
 * one step and a caller can spread a parse across several resumptions. Nothing runs until
 * enumeration starts, and a caller that stops early leaves the later fields untouched.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads only the shared base fields. With one step and one yield, the first MoveNext runs the
	/// base parse and returns true, and the second returns false.
	/// </summary>
	public static IEnumerator ParseClass_GameReceiveUserDailyMissionItemResponse(Dictionary<string, object> dictionary, GameReceiveUserDailyMissionItemResponse target)
	{
		// A new builder is made on every call and passed by ref to each helper in turn, so all
		// steps of this parse share one builder while separate parses never do.
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		// Ends the step. Because this is an iterator method, the line above runs only on the first
		// MoveNext and not when the method is called.
		yield return null;
	}
	public static IEnumerator ParseClass_DbgDbgFriendResponse(Dictionary<string, object> dictionary, DbgDbgFriendResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameAcceptFriendRequestResponse(Dictionary<string, object> dictionary, GameAcceptFriendRequestResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameDenyFriendRequestResponse(Dictionary<string, object> dictionary, GameDenyFriendRequestResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Runs three steps: the base fields, friend_code, then friend_list. That takes four MoveNext
	/// calls, three returning true and the last returning false.
	/// </summary>
	public static IEnumerator ParseClass_GameGetFriendListResponse(Dictionary<string, object> dictionary, GameGetFriendListResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		// The helpers take the field by ref, and C# requires an exact type match for ref
		// arguments, so friend_code must be declared int. Switching to ParseLong would also mean
		// changing the field's type.
		ParseInt(dictionary, "friend_code", ref target.friend_code, ref result);
		yield return null;
		// The array helper assigns target.friend_list through the ref it receives, so the array
		// written there is the one the caller reads from target afterwards.
		ParseStructArray_SvFriendProfileData(dictionary, "friend_list", ref target.friend_list, ref result);
		yield return null;
	}
	/// <summary>
	/// Runs six steps in order: base, rank, reward, next_start, next_end and next_end_margin. The
	/// seventh MoveNext returns false.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPRewardInfoResponse(Dictionary<string, object> dictionary, GameGetPvPRewardInfoResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "rank", ref target.rank, ref result);
		yield return null;
		// Parses a single SvRankingReward here, while the ranking responses below read an
		// SvRankingReward array under reward_list.
		ParseStruct_SvRankingReward(dictionary, "reward", ref target.reward, ref result);
		yield return null;
		// next_start and next_end go through ParseLong, but next_end_margin goes through ParseInt,
		// so the three fields cannot share one declared type.
		ParseLong(dictionary, "next_start", ref target.next_start, ref result);
		yield return null;
		ParseLong(dictionary, "next_end", ref target.next_end, ref result);
		yield return null;
		ParseInt(dictionary, "next_end_margin", ref target.next_end_margin, ref result);
		yield return null;
	}
	/// <summary>
	/// Nine steps: base, the ranking id, four long time values, then two player arrays and a reward
	/// array. Ten MoveNext calls complete it.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserPvPRankingResponse(Dictionary<string, object> dictionary, GameGetUserPvPRankingResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref result);
		yield return null;
		ParseLong(dictionary, "start_time", ref target.start_time, ref result);
		yield return null;
		ParseLong(dictionary, "end_time", ref target.end_time, ref result);
		yield return null;
		ParseLong(dictionary, "start_reward_time", ref target.start_reward_time, ref result);
		yield return null;
		ParseLong(dictionary, "end_reward_time", ref target.end_reward_time, ref result);
		yield return null;
		// top_players and near_players use the same struct-array helper and differ only in their
		// key and target field.
		ParseStructArray_SvRankingPlayer(dictionary, "top_players", ref target.top_players, ref result);
		yield return null;
		ParseStructArray_SvRankingPlayer(dictionary, "near_players", ref target.near_players, ref result);
		yield return null;
		ParseStructArray_SvRankingReward(dictionary, "reward_list", ref target.reward_list, ref result);
		yield return null;
	}
	/// <summary>
	/// Repeats the nine steps of ParseClass_GameGetUserPvPRankingResponse in the same order and
	/// then adds pre_top_players and pre_my_rank. That makes eleven steps, so twelve MoveNext calls
	/// complete it.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserRankingResponse(Dictionary<string, object> dictionary, GameGetUserRankingResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref result);
		yield return null;
		ParseLong(dictionary, "start_time", ref target.start_time, ref result);
		yield return null;
		ParseLong(dictionary, "end_time", ref target.end_time, ref result);
		yield return null;
		ParseLong(dictionary, "start_reward_time", ref target.start_reward_time, ref result);
		yield return null;
		ParseLong(dictionary, "end_reward_time", ref target.end_reward_time, ref result);
		yield return null;
		ParseStructArray_SvRankingPlayer(dictionary, "top_players", ref target.top_players, ref result);
		yield return null;
		ParseStructArray_SvRankingPlayer(dictionary, "near_players", ref target.near_players, ref result);
		yield return null;
		ParseStructArray_SvRankingReward(dictionary, "reward_list", ref target.reward_list, ref result);
		yield return null;
		// pre_top_players is an array, but pre_my_rank below is read with the single-struct helper
		// into one SvRankingPlayer.
		ParseStructArray_SvRankingPlayer(dictionary, "pre_top_players", ref target.pre_top_players, ref result);
		yield return null;
		ParseStruct_SvRankingPlayer(dictionary, "pre_my_rank", ref target.pre_my_rank, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameReadFriendResponse(Dictionary<string, object> dictionary, GameReadFriendResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameReleaseFriendResponse(Dictionary<string, object> dictionary, GameReleaseFriendResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameRequestFriendResponse(Dictionary<string, object> dictionary, GameRequestFriendResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Two steps: base, then one SvFriendProfileData under the key friend, the single-struct form
	/// of the type ParseClass_GameGetFriendListResponse reads as an array.
	/// </summary>
	public static IEnumerator ParseClass_GameSearchFriendResponse(Dictionary<string, object> dictionary, GameSearchFriendResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvFriendProfileData(dictionary, "friend", ref target.friend, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads packs first and then cp_num, ticket_num and lineup_explanation, five steps in all.
	/// </summary>
	public static IEnumerator ParseClass_GameGachaResponse(Dictionary<string, object> dictionary, GameGachaResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvGachaPack(dictionary, "packs", ref target.packs, ref result);
		yield return null;
		ParseInt(dictionary, "cp_num", ref target.cp_num, ref result);
		yield return null;
		ParseInt(dictionary, "ticket_num", ref target.ticket_num, ref result);
		yield return null;
		ParseString(dictionary, "lineup_explanation", ref target.lineup_explanation, ref result);
		yield return null;
	}
	/// <summary>
	/// Eight steps. Unlike ParseClass_GameGachaResponse, packs comes last here, after the counters,
	/// items and heroes.
	/// </summary>
	public static IEnumerator ParseClass_GameGachaExecResponse(Dictionary<string, object> dictionary, GameGachaExecResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "cp_num", ref target.cp_num, ref result);
		yield return null;
		ParseInt(dictionary, "ticket_num", ref target.ticket_num, ref result);
		yield return null;
		// is_present_box and got_bonus are read with ParseInt, so their fields hold ints rather
		// than bools.
		ParseInt(dictionary, "is_present_box", ref target.is_present_box, ref result);
		yield return null;
		ParseInt(dictionary, "got_bonus", ref target.got_bonus, ref result);
		yield return null;
		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref result);
		yield return null;
		ParseStructArray_SvUserHeroData(dictionary, "heroes", ref target.heroes, ref result);
		yield return null;
		ParseStructArray_SvGachaPack(dictionary, "packs", ref target.packs, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads cp, cp_destination, msg and stat in that order.
	/// ParseClass_GoogleCompleteIapPurchaseGoogleResponse reads the same four keys in the same
	/// order.
	/// </summary>
	public static IEnumerator ParseClass_AppleCompleteIapPurchaseAppleResponse(Dictionary<string, object> dictionary, AppleCompleteIapPurchaseAppleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "cp", ref target.cp, ref result);
		yield return null;
		ParseInt(dictionary, "cp_destination", ref target.cp_destination, ref result);
		yield return null;
		ParseString(dictionary, "msg", ref target.msg, ref result);
		yield return null;
		ParseInt(dictionary, "stat", ref target.stat, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads need_parental_confirm as an int, then item_id and uniq_id as strings. The Google
	/// start-purchase parser reads the same keys in the same order.
	/// </summary>
	public static IEnumerator ParseClass_AppleStartIapPurchaseAppleResponse(Dictionary<string, object> dictionary, AppleStartIapPurchaseAppleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "need_parental_confirm", ref target.need_parental_confirm, ref result);
		yield return null;
		ParseString(dictionary, "item_id", ref target.item_id, ref result);
		yield return null;
		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_DbgDbgCpShopExecResponse(Dictionary<string, object> dictionary, DbgDbgCpShopExecResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Same four keys and helpers as the Apple completion parser above. A key added to one is not
	/// picked up by the other.
	/// </summary>
	public static IEnumerator ParseClass_GoogleCompleteIapPurchaseGoogleResponse(Dictionary<string, object> dictionary, GoogleCompleteIapPurchaseGoogleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "cp", ref target.cp, ref result);
		yield return null;
		ParseInt(dictionary, "cp_destination", ref target.cp_destination, ref result);
		yield return null;
		ParseString(dictionary, "msg", ref target.msg, ref result);
		yield return null;
		ParseInt(dictionary, "stat", ref target.stat, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GoogleStartIapPurchaseGoogleResponse(Dictionary<string, object> dictionary, GoogleStartIapPurchaseGoogleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "need_parental_confirm", ref target.need_parental_confirm, ref result);
		yield return null;
		ParseString(dictionary, "item_id", ref target.item_id, ref result);
		yield return null;
		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads item_id and uniq_id like the start-purchase parsers, but without
	/// need_parental_confirm, so it has three steps.
	/// </summary>
	public static IEnumerator ParseClass_IapConfirmIapUnderAgeResponse(Dictionary<string, object> dictionary, IapConfirmIapUnderAgeResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseString(dictionary, "item_id", ref target.item_id, ref result);
		yield return null;
		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref result);
		yield return null;
	}
	/// <summary>
	/// Two steps: base, then the product_list array of SvProductID.
	/// </summary>
	public static IEnumerator ParseClass_IapCpProductListResponse(Dictionary<string, object> dictionary, IapCpProductListResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvProductID(dictionary, "product_list", ref target.product_list, ref result);
		yield return null;
	}
	/// <summary>
	/// Two steps: base, then limit as an int.
	/// </summary>
	public static IEnumerator ParseClass_IapUserAgeChangeExecResponse(Dictionary<string, object> dictionary, IapUserAgeChangeExecResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseInt(dictionary, "limit", ref target.limit, ref result);
		yield return null;
	}
	/// <summary>
	/// user_landmark_id is read with ParseLong, so the field must be a long because ref argument
	/// types have to match exactly.
	/// </summary>
	public static IEnumerator ParseClass_GameBuildUserLandmarkResponse(Dictionary<string, object> dictionary, GameBuildUserLandmarkResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseLong(dictionary, "user_landmark_id", ref target.user_landmark_id, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameCancelUserLandmarkResponse(Dictionary<string, object> dictionary, GameCancelUserLandmarkResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Two steps: base, then the landmarks array of SvLandmarkAllData.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserLandmarkResponse(Dictionary<string, object> dictionary, GameGetUserLandmarkResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvLandmarkAllData(dictionary, "landmarks", ref target.landmarks, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameImmediateBuildUserLandmarkResponse(Dictionary<string, object> dictionary, GameImmediateBuildUserLandmarkResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameUpgradeUserLandmarkResponse(Dictionary<string, object> dictionary, GameUpgradeUserLandmarkResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_CommonAccountTransferResponse(Dictionary<string, object> dictionary, CommonAccountTransferResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_CommonAccountTransferPasswordRegistResponse(Dictionary<string, object> dictionary, CommonAccountTransferPasswordRegistResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads account_id as a string after the base fields. ParseClass_GameRegistAccountResponse
	/// below does the same two steps.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgRegistAccountResponse(Dictionary<string, object> dictionary, DbgDbgRegistAccountResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseString(dictionary, "account_id", ref target.account_id, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameConcentToKiyakuResponse(Dictionary<string, object> dictionary, GameConcentToKiyakuResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Eight steps: base, six literal keys, then one key from a constant. Nine MoveNext calls
	/// finish it.
	/// </summary>
	public static IEnumerator ParseClass_GameLoginResponse(Dictionary<string, object> dictionary, GameLoginResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		// intro_tutorial goes through ParseInt, but ingame_tutorial on the next step goes through
		// ParseLong, so the two fields have different types.
		ParseInt(dictionary, "intro_tutorial", ref target.intro_tutorial, ref result);
		yield return null;
		ParseLong(dictionary, "ingame_tutorial", ref target.ingame_tutorial, ref result);
		yield return null;
		ParseInt(dictionary, "borrowed_num", ref target.borrowed_num, ref result);
		yield return null;
		ParseInt(dictionary, "kiyaku_consent", ref target.kiyaku_consent, ref result);
		yield return null;
		// server_time is read as a long, like the other time values in this class.
		ParseLong(dictionary, "server_time", ref target.server_time, ref result);
		yield return null;
		ParseStructArray_SvItemData(dictionary, "item_reward_list", ref target.item_reward_list, ref result);
		yield return null;
		// The only key in this class that comes from a constant, DDNA_APP_KEY_PARAMETER, rather
		// than a string literal. The wire key changes only where that constant is defined.
		ParseString(dictionary, DDNA_APP_KEY_PARAMETER, ref target.ddna_app_key, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameRegistAccountResponse(Dictionary<string, object> dictionary, GameRegistAccountResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseString(dictionary, "account_id", ref target.account_id, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads one SvLoginBonus under received_bonus, then an SvLoginBonus array under
	/// bonus_calendar. The same struct type is parsed in both single and array form.
	/// </summary>
	public static IEnumerator ParseClass_GameGetLoginBonusResponse(Dictionary<string, object> dictionary, GameGetLoginBonusResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvLoginBonus(dictionary, "received_bonus", ref target.received_bonus, ref result);
		yield return null;
		ParseStructArray_SvLoginBonus(dictionary, "bonus_calendar", ref target.bonus_calendar, ref result);
		yield return null;
	}
	/// <summary>
	/// Two steps: base, then a single SvOptionData under option.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserOptionsResponse(Dictionary<string, object> dictionary, GameGetUserOptionsResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvOptionData(dictionary, "option", ref target.option, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameSetUserOptionsResponse(Dictionary<string, object> dictionary, GameSetUserOptionsResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameDeletePresentResponse(Dictionary<string, object> dictionary, GameDeletePresentResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Two steps: base, then the presents array of SvPresent.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserPresentResponse(Dictionary<string, object> dictionary, GameGetUserPresentResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvPresent(dictionary, "presents", ref target.presents, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameOpenPresentResponse(Dictionary<string, object> dictionary, GameOpenPresentResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads the same presents array as ParseClass_GameGetUserPresentResponse, then adds is_delete
	/// as an int, three steps in all.
	/// </summary>
	public static IEnumerator ParseClass_GameReceivePresentResponse(Dictionary<string, object> dictionary, GameReceivePresentResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvPresent(dictionary, "presents", ref target.presents, ref result);
		yield return null;
		ParseInt(dictionary, "is_delete", ref target.is_delete, ref result);
		yield return null;
	}
	/// <summary>
	/// Runs the same keys, helpers and order as ParseClass_GameReadyPvPBattleResponse, five steps
	/// in all.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgReadyPvPBattleResponse(Dictionary<string, object> dictionary, DbgDbgReadyPvPBattleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref result);
		yield return null;
		ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref result);
		yield return null;
		ParseStruct_SvPvPLeaderData(dictionary, "leader", ref target.leader, ref result);
		yield return null;
		// next_ready_req_gold is an int read after the three struct steps.
		ParseInt(dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameConsumePvPCostResponse(Dictionary<string, object> dictionary, GameConsumePvPCostResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameDeleteMessageInboxResponse(Dictionary<string, object> dictionary, GameDeleteMessageInboxResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Four steps: base, the items array, then the result and levelup structs.
	/// </summary>
	public static IEnumerator ParseClass_GameEndPvPBattleResponse(Dictionary<string, object> dictionary, GameEndPvPBattleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref result);
		yield return null;
		// Here ref target.result is the struct field filled from the result key, and ref result is
		// the local StringBuilder. Renaming either one changes which variable each argument binds
		// to.
		ParseStruct_SvPvPResultData(dictionary, "result", ref target.result, ref result);
		yield return null;
		ParseStruct_SvLevelupData(dictionary, "levelup", ref target.levelup, ref result);
		yield return null;
	}
	/// <summary>
	/// Attack and defence logs use separate struct types, SvPvPBattleAttackLog and
	/// SvPvPBattleDefenceLog, each read by its own array helper.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPLogResponse(Dictionary<string, object> dictionary, GameGetPvPLogResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvPvPBattleAttackLog(dictionary, "logs_attack", ref target.logs_attack, ref result);
		yield return null;
		ParseStructArray_SvPvPBattleDefenceLog(dictionary, "logs_defence", ref target.logs_defence, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads the opponent_data and points structs, the first two of the four steps the ready-battle
	/// parsers run after the base fields.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPOpponentResponse(Dictionary<string, object> dictionary, GameGetPvPOpponentResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref result);
		yield return null;
		ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameOpenMessageInboxResponse(Dictionary<string, object> dictionary, GameOpenMessageInboxResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameOpenPvPLogResponse(Dictionary<string, object> dictionary, GameOpenPvPLogResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GamePurchaseProductResponse(Dictionary<string, object> dictionary, GamePurchaseProductResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Five steps: base, opponent_data, points, leader, then next_ready_req_gold. Six MoveNext
	/// calls complete it.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyPvPBattleResponse(Dictionary<string, object> dictionary, GameReadyPvPBattleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref result);
		yield return null;
		ParseStruct_SvPvPPointData(dictionary, "points", ref target.points, ref result);
		yield return null;
		ParseStruct_SvPvPLeaderData(dictionary, "leader", ref target.leader, ref result);
		yield return null;
		ParseInt(dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameReceiveItemInboxResponse(Dictionary<string, object> dictionary, GameReceiveItemInboxResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Four steps: base, pvp_battle_id as a long, then friend_hero and opponent_data as single
	/// structs.
	/// </summary>
	public static IEnumerator ParseClass_GameStartPvPBattleResponse(Dictionary<string, object> dictionary, GameStartPvPBattleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseLong(dictionary, "pvp_battle_id", ref target.pvp_battle_id, ref result);
		yield return null;
		// friend_hero is parsed as an SvSoldierTeamObj struct, not as the SvFriendProfileData type
		// the friend responses use.
		ParseStruct_SvSoldierTeamObj(dictionary, "friend_hero", ref target.friend_hero, ref result);
		yield return null;
		ParseStruct_SvPvPBattleData(dictionary, "opponent_data", ref target.opponent_data, ref result);
		yield return null;
	}
	public static IEnumerator ParseClass_GameAcceptUserQuestResponse(Dictionary<string, object> dictionary, GameAcceptUserQuestResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
	}
	/// <summary>
	/// Two steps: base, then a single SvQuestResultData under result. The struct field and the
	/// local builder are both named result here too.
	/// </summary>
	public static IEnumerator ParseClass_GameEndExpeditionBattleResponse(Dictionary<string, object> dictionary, GameEndExpeditionBattleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref result);
		yield return null;
	}
	/// <summary>
	/// Reads the same result struct as the expedition parser, then adds levelup, three steps in
	/// all.
	/// </summary>
	public static IEnumerator ParseClass_GameEndQuestBattleResponse(Dictionary<string, object> dictionary, GameEndQuestBattleResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStruct_SvQuestResultData(dictionary, "result", ref target.result, ref result);
		yield return null;
		ParseStruct_SvLevelupData(dictionary, "levelup", ref target.levelup, ref result);
		yield return null;
	}
	/// <summary>
	/// helper_list reuses SvFriendProfileData, the same struct type as friend_list in
	/// ParseClass_GameGetFriendListResponse.
	/// </summary>
	public static IEnumerator ParseClass_GameGetBattleHelperListResponse(Dictionary<string, object> dictionary, GameGetBattleHelperListResponse target)
	{
		StringBuilder result = new StringBuilder();
		ParseClass_ServerWebResponse(dictionary, target, ref result);
		yield return null;
		ParseStructArray_SvFriendProfileData(dictionary, "helper_list", ref target.helper_list, ref result);
		yield return null;
	}
}
