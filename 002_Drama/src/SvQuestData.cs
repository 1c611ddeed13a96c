//クエストデータ
public class SvQuestData
{
	/// <summary>
	/// Quest master record with entry conditions, reward and battle parameters.
	/// </summary>
	public int id;					//id
	public int area_id;							//所属エリア
	public int position_id;						//クエスト
	public int type;							//クエスト種別
	public string title_text;					//クエストタイトル
	public string detail_text;					//クエスト詳細
	public string serif_text;							//セリフ
	public int rts_id;							//RTSリソースID
	public string name_text;					//戦域名
	public int max_sortie;						//最大出撃数
	public int achive_condition;				//勝利条件
	public int time_limit;						//制限時間
	public int potential;						//増加戦力			
	public string bg_model;						//背景モデル名
	public string bgm_name;						//BGM名
	public int enemy_atk;						//敵攻撃力			
	/// <summary>
	/// Given only on the first clear.
	/// </summary>
	public SvItemData[] 	reward_list;		//初回クリア報酬リスト
	public int win_gold;						//勝利時獲得ゴールド
	public int win_food;						//勝利時獲得食料
	public int win_gem;							//勝利時獲得ジェム
	public int win_ship;						//勝利時獲得船ID
	public int win_sp_item_kind;				//勝利時獲得SPアイテム種別
	public int win_sp_item_id;					//勝利時獲得SPアイテムID
	/// <summary>
	/// Several ships can be won; win_ship holds a single one.
	/// </summary>
	public int[] win_ship_list;					//勝利時獲得船リストID
	public int win_landmark;					//勝利時獲得ランドマークID
	public string start_drama_name;				//戦闘開始ドラマ再生ファイル名
	public string end_drama_name;				//戦闘終了ドラマ再生ファイル名
	public int activate_condition;				//クエスト発生条件
	public int activate_parameter;				//クエスト発生条件値
	/// <summary>
	/// Event bonus ids for this quest.
	/// </summary>
	public int cultivate_id1;					//イベント特効ID
	public int cultivate_id2;					//イベント特効ID
	public int cultivate_id3;					//イベント特効ID
	public int cultivate_map_id;				//イベント特効ID
	public int awaken_hero_personal_id;			//覚醒キャラクターID
	public int enable_map_object;				//敵出現オブジェクト初期値
	public int is_repeatable;					//周回可能フラグ
	/// <summary>
	/// Start and end as numeric timestamps.
	/// </summary>
	public long start_time;								//開始日時
	public long end_time;								//終了日時

	/// <summary>
	/// Stamina spent to enter the quest.
	/// </summary>
	public int stamina_cost;						//消費気力(任務ヘの入場に消費する気力)
	public int gold_ship_num;						//出現する金の貨物船の数	
	public int food_ship_num;						//出現する食の貨物船の数	
	/// <summary>
	/// CP needed to continue and to recover.
	/// </summary>
	public int req_cp_continue;						//コンティニューに必要なCPの数	
	public int req_cp_recovery;						//回復に必要なCPの数
	public int enemy_giveup;						//敵の投了ゲージの増加数
};
