using System.Collections.Generic;

/// <summary>
/// All master data tables from the server; dictionaries are keyed by the id in each comment, arrays
/// are looked up by scanning.
/// </summary>
public class BaseData
{
	//貨物船HPデータ	key hero_id
	public Dictionary<int,SvHeroData>				heroList;
	//貨物船個人データ	key personal_id
	public Dictionary<int,SvHeroPersonalData>		heroPersonalList;	
	//船員データ		key crew_id
	public Dictionary<int,SvCrewData>				crewList;
	//連携スキルデータ
	public SvCrewSkillData[]			crewSkillList;
	//船員成長タイプデータ
	public SvCrewGrowthTypeData[]		crewGrowthTypeList;
	//船員レアリティタイプデータ
	public SvCrewRarityTypeData[]		crewRarityTypeList;
	//部隊タイプデータ	key type_id
	public Dictionary<int,SvUnitTypeData>			unitTypeList;	
	//貨物船成長タイプデータ
	public SvHeroGrowthTypeData[]		heroGrowthTypeList;
	//貨物船レアリティタイプデータ	key rarity_type
	public Dictionary<int,SvHeroRarityData>			heroRarityList;	
	//貨物船進化データ	key hero_id
	public Dictionary<int,SvHeroEvolutionData>		heroEvolutionList;	
	//貨物船スキルデータ	key skill_id
	public Dictionary<int,SvHeroSkillData>			heroSkillList;
	//クエストデータ
	public Dictionary<int,SvQuestData>				questList;
	//船データ			key ship_id
	public Dictionary<int,SvShipData>				shipList;
	//ランドマークデータ	key landmark_id
	public Dictionary<int,SvLandmarkData>			landmarkList;	
	//マップデータ
	public SvMapData[]					mapList;
	//拠点データ
	public SvMapHubData[]				mapHubList;
	//リソースコード変更記録データ
	public SvResCodeData[]				resCodeList;
	//CP<=>リソース交換データ
	public SvResourceExchangeData[]		cpExchangeList;
	//CP:リソースレートデータ
	public SvResourceCpRateData[]		cpRateList;
	//貨物船売却価格データ key hero_id
	public Dictionary<int,SvUnitSellingData>		unitSellingList;
	//船オブジェクトデータ	key obj_id
	public Dictionary<int,SvShipObjectData>			shipObjectList;
	//船大砲データ	key cannon_id
	public Dictionary<int,SvShipCannonData>			shipCannonList;
	//偵察ラインナップデータ	key scout_category_type
	public Dictionary<int,SvScoutLineupData>		scoutLineupList;
	//ユーザーレベルデータ
	public SvUserLevelData[]			userLevelList;
	//貨物船コミュデータ
	public SvUnitCommuData[]	unitCommuList;
	//APIショップ商品データ
	public SvShopProduct[]		shopProductList;
	//ショップ商品データ
	public	SvInAppProductData[]		inappProductList;
	//システム定数データ
	public SvDefine[]			defineList;
	//チャットデータ
	public SvChatData[]			chatList;
	//ローテーションバナー
	public SvRotationBanner[]	bannerList;
	//訓練アイテムマスター
	public SvItemTrainingData[]	itemTrainingList;
	//資源チケットマスター
	public SvItemResourceTicketData[] itemResourceTicketList;
	//特別クエストマスター
	public SvQuestSpecial[]		questSpecialList;
	
	//ランキングリスト
	public SvRankingData[]		rankingList;
}
