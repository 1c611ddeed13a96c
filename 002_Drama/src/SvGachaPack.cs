//ガチャパック管理クラス
public class SvGachaPack
{
	/// <summary>
	/// Gacha banner data, cost states for two ceiling levels, per rarity rates and lineup.
	/// </summary>
	public int id;						// ガチャID
	public string name;					// ガチャ名
	public SvGachaBanner banner;		// バナー画像
	/// <summary>
	/// Cost and ceiling data for ceiling level 1 and level 2.
	/// </summary>
	public SvGachaState state_1;		// 天井Lv1ガチャデータ
	public SvGachaState state_2;		// 天井Lv2ガチャデータ
	public int num;						// ラインナップ数
	public string message;				// ガチャメッセージ
	public string term_message;			// ガチャ追加ガイド
	public int disp_status;				// ガチャ有効
	public int release_area;			// 解放に必要な到達戦域
	public int ticket_num;				// ガチャチケット所持数
	/// <summary>
	/// Flags for ticket only pulls and bulk buy.
	/// </summary>
	public int is_ticket_only;			// チケット専用フラグ
	public int has_matome;				// まとめ買い有効フラグ
	public int priority;				// 優先度
	public int gacha_type;				// ガチャタイプ
	public int tab_type;				// タブタイプ
	public int group_gacha_id;			// 指定ガチャID
	public int group_enable_id;			// 指定ガチャで適応条件になるガチャのID
	/// <summary>
	/// Total pull limit and remaining pulls.
	/// </summary>
	public int limit_count;				// 引ける回数
	public int left_count;				// 残り回数
	/// <summary>
	/// One rate per rarity, 1 to 5.
	/// </summary>
	public float rate_1;				// レアリティ1の出る確率
	public float rate_2;				// レアリティ2の出る確率
	public float rate_3;				// レアリティ3の出る確率
	public float rate_4;				// レアリティ4の出る確率
	public float rate_5;				// レアリティ5の出る確率
	public SvGachaLineup[] lineup_list;		// ラインナップリスト
}
public class SvGachaBanner
{
	public string img_top;				// バナー画像1
	public string img_bg;				// バナー画像BG
	public string img_1;				// バナー画像背景1
	public string img_2;				// バナー画像背景2
	public string img_3;				// バナー画像背景3
	public string img_4;				// バナー画像背景4
	public string img_5;				// バナー画像背景5
}
/// <summary>
/// Lineup entry holding either hero or item data.
/// </summary>
public class SvGachaLineup
{
	public long uniq_id;				// 貨物船レコードID
	public int is_pickup;				// ピックアップ
	public int is_semi_pickup;			// 準ピックアップ
	public SvGachaHero hero_data;		// 貨物船データ
	public SvItemData item_data;		// アイテムデータ
}
/// <summary>
/// Hero stats as shown in the lineup.
/// </summary>
public class SvGachaHero
{
	public int hero_id;					// 貨物船ID
	public int rarity;					// レアリティ
	public int level;					// レベル
	public int atk;						// 攻撃力
	public int hp;						// 体力
	public int cannon_skill;			// 大砲スキル
	public int cannon_interval;			// 大砲インターバル
}
public class SvGachaState
{
	public int point_type;				// ポイント毎の天井タイプ
	public int multi_num;				// マルチ上限
	public int point;					// 必要ポイント
	/// <summary>
	/// -1 when there is no discount.
	/// </summary>
	public int discounted_point;		// 割引ポイント（無い時は-1）
	public int remain_count;			// 残り回数
	public int ticket_id;				// ガチャチケットID
}
