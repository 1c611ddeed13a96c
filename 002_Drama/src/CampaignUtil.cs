/*
 * Looks up the user's campaigns by type, decides whether a campaign is running now and applies to
 * a given area, and scales costs by a campaign's percentage. HasCampaign only finds a matching
 * entry. IsCampaignValid checks the area first and then the start/end window against TimeUtil.Now.
 * GetCampaignID, GetCurrentCampaigns and GetCost are built from these two. StartBattle stores its
 * result in the static m_battle_start_campaign, and IsBattleCampaign reads only that list, so it
 * returns false until StartBattle has been called at least once.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// キャンペーンに関する機能を提供するクラス.
/// </summary>
public class CampaignUtil
{
	/// <summary>
	/// バトル開始時に開催中のキャンペーン一覧
	/// </summary>
	static List<SvCampaignData> m_battle_start_campaign;

	/// <summary>
	/// ユーザーが持っているキャンペーンの中から、指定したキャンペーン種別に対応するキャンペーンデータを取得します.
	/// </summary>
	/// <returns><c>true</c>, if campaign was found, <c>false</c> otherwise.</returns>
	/// <param name="out_sv_campaign_data">見つかったキャンペーンデータ</param>
	/// <param name="campaign_type">探すキャンペーン種別</param>
	public static bool HasCampaign (out SvCampaignData out_sv_campaign_data, CampaignTypeDef campaign_type)
	{
		// An out parameter must be assigned on every path, so null is set before the test-mode
		// early return.
		out_sv_campaign_data = null;

		// デバッグではキャンペーンなし
		if( TestDefine.TEST_MODE ){
			return false;
		}

		// Only whether an entry of this type exists is checked here, not its time window or area,
		// so callers such as GetCampaignID and GetCost follow it with IsCampaignValid.
		out_sv_campaign_data =
			UserDataManager.Campaign.Find (
				x => x.type == (int)(campaign_type));

		if (out_sv_campaign_data == null) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// 指定したキャンペーン種別のキャンペーンが開催中であるかどうかを返します.
	/// </summary>
	/// <returns><c>true</c>, if campaign valid was ised, <c>false</c> otherwise.</returns>
	/// <param name="campaign">Campaign type.</param>
	public static bool IsCampaignValid(CampaignTypeDef campaign)
	{
		SvCampaignData campaign_data =
			UserDataManager.Campaign.Find (
				x => x.type == (int)(campaign)
		);

		if( campaign_data == null ){
			return false;
		}

		// Area 0 makes IsCampaignAreaValid return true, so only the time window decides the
		// result.
		return IsCampaignValid(campaign_data, 0);
	}

	/// <summary>
	/// 指定したキャンペーンが開催中であるならば、そのキャンペーンの適用対象エリアIDが
	/// 第二引数で指定したエリアIDであるかどうかを返します.
	/// </summary>
	/// <returns><c>true</c>, if campaign valid was ised, <c>false</c> otherwise.</returns>
	/// <param name="campaign_data">Campaign data.</param>
	/// <param name="area_id">Area identifier.</param>
	public static bool IsCampaignValid(SvCampaignData campaign_data, int area_id = 0){

		// The area is checked first, and the time window only if the area matches.
		if( ! IsCampaignAreaValid(campaign_data, area_id)){
			return false;
		}

		DateTime campaign_start = TimeUtil.GetDateTime(campaign_data.start);
		DateTime campaign_end	= TimeUtil.GetDateTime(campaign_data.end);

		// The start is inclusive and the end exclusive, so a campaign whose end equals the current
		// time is no longer valid.
		if( campaign_start <= TimeUtil.Now && TimeUtil.Now < campaign_end){
			return true;
		}

		return false;
	}

	/// <summary>
	/// 指定したキャンペーンの適用対象エリアIDが
	/// 第二引数で指定したエリアIDであるかどうかを返します.
	/// </summary>
	/// <param name="campaign_data">Campaign data.</param>
	/// <param name="area_id">Area identifier.</param>
	public static bool IsCampaignAreaValid(SvCampaignData campaign_data, int area_id)
	{
		bool valid = false;
		// Area 0 means no area filter, and every campaign type passes.
		if (area_id != 0) {
			// Only the quest rate types listed below are limited by area. Every other type passes
			// for any area. Example: area 5 with a QUEST_EXP_RATE campaign whose series ids are
			// {3, 5} gives true, and with ids {3, 4} gives false.
			switch ((CampaignTypeDef)campaign_data.type) {
			case CampaignTypeDef.QUEST_REQ_STAMINA_RATE:
			case CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE:
			case CampaignTypeDef.QUEST_ITEM_DROP_RATE:
			case CampaignTypeDef.QUEST_CREW_DROP_RATE:
			case CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE:
			case CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE:
			case CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE:
			case CampaignTypeDef.QUEST_SP_SHIP_APPEAR_RATE:
			case CampaignTypeDef.QUEST_EXP_RATE:

				// For the area-limited types, param2 is used as the MapSeries key, and that
				// series' ids are the target areas.
				MapSeries map_series = DataTableManager.GetData<MapSeries>(campaign_data.param2);


				foreach (int target_area_id in map_series.GetIds()) {
					if (area_id == target_area_id) {
						valid = true;
						break;
					}
				}
				break;

			default:
				valid = true;
				break;
			}
		} else {
			valid = true;
		}

		return valid;
	}

	/// <summary>
	/// 指定したキャンペーンのIDを取得します
	/// </summary>
	/// <returns>The campaign I.</returns>
	/// <param name="campaign_def">Campaign def.</param>
	public static int GetCampaignID (CampaignTypeDef campaign_def)
	{
		// Stays 0 when the campaign is missing or not running, so callers get 0 in both cases.
		int campaign_id = 0;

		SvCampaignData campaign_data;
		if (CampaignUtil.HasCampaign (out campaign_data, campaign_def)) {
			if (CampaignUtil.IsCampaignValid (campaign_data, 0)) {
				campaign_id = campaign_data.campaign_id;
			}
		}

		return campaign_id;
	}

	/// <summary>
	/// 現在開催されているキャンペーン一覧を取得する.
	/// </summary>
	/// <returns>The current campaigns.</returns>
	/// <param name="area_id">検索するエリアID.指定がない場合はすべてを検索する.</param>
	public static List<SvCampaignData> GetCurrentCampaigns(int area_id = 0)
	{
		List<SvCampaignData> current_campaigns = new List<SvCampaignData>();
		// Every entry in the campaign list is checked, so several running campaigns of the same
		// type are all returned.
		foreach (SvCampaignData data in UserDataManager.Campaign) {
			if (IsCampaignValid(data, area_id)) {
				current_campaigns.Add(data);
			}
		}

		return current_campaigns;
	}

	/// <summary>
	/// キャンペーンを反映した値を取得
	/// </summary>
	/// <returns>The cost.</returns>
	/// <param name="cost">コスト</param>
	/// <param name="type">Type.</param>
	/// <param name="area_id">エリアID</param>
	public static int GetCost (int cost , CampaignTypeDef type, int area_id = 0)
	{
		SvCampaignData out_campaign_data;
		// Only the listed rate types change the cost. Any other type returns the cost unchanged.
		switch (type) {
		case CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE:
		case CampaignTypeDef.STAMINA_DISCOUNT_RATE:
		case CampaignTypeDef.PVPCOST_DISCOUNT_RATE:
		case CampaignTypeDef.DAILY_MISSION_REWARD_RATE:
		case CampaignTypeDef.QUEST_REQ_STAMINA_RATE:
		case CampaignTypeDef.SCOUT_RATE:
		case CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE:
			if( HasCampaign(out out_campaign_data, type) && IsCampaignValid(out_campaign_data, area_id)){
				// param1 is a percentage. Multiplying before dividing keeps precision, and integer
				// division truncates: cost 15 with param1 50 gives 750 / 100 = 7.
				cost = (cost * out_campaign_data.param1) / 100;
			}
			break;
		}
		return cost;
	}

    /// <summary>
    /// バトル開始時のキャンペーンを取得する
    /// </summary>
    public static List<SvCampaignData> StartBattle(CampaignTypeDef[] filter, bool is_pvp)
    {
        // Each call replaces the previous snapshot, so IsBattleCampaign sees only the latest
        // battle's campaigns.
        m_battle_start_campaign = new List<SvCampaignData>();
        foreach (CampaignTypeDef campaign in filter)
        {
            SvCampaignData data = UserDataManager.Campaign.Find(a => a.type == (int)campaign);
            if (data != null)
            {
                // PvP passes area 0, which skips the area limit. Other battles are checked against
                // the last quest area.
                if (IsCampaignValid(data, is_pvp ? 0 : QuestUtil.GetLastAreaId()))
                {
                    m_battle_start_campaign.Add(data);
                }
            }
        }
        return m_battle_start_campaign;
    }

    /// <summary>
    /// バトル開始時のキャンペーンか判定し取得する
    /// </summary>
    public static bool IsBattleCampaign(out SvCampaignData out_sv_campaign_data, CampaignTypeDef campaign_type)
    {
        out_sv_campaign_data = null;

        // The list is null until StartBattle has run.
        if( m_battle_start_campaign == null ) return false;
        // チュートリアル中はキャンペーンなし
        if( ! TutorialManager.IsIntroDone ) return false;

        // デバッグではキャンペーンなし
        if (TestDefine.TEST_MODE)
        {
            return false;
        }

        // The first entry of the requested type in the snapshot is returned.
        foreach (SvCampaignData data in m_battle_start_campaign)
        {
            if (data.type == (int)campaign_type)
            {
                out_sv_campaign_data = data;
                return true;
            }
        }
        return false;
    }
}
