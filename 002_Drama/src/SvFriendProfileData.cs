//フレンド詳細データ
public class SvFriendProfileData
{
	/// <summary>
	/// Friend profile with leader hero stats; is_new is 0 for users who are not friends.
	/// </summary>
	public int user_id;								//ユーザーID
	public int level;								//レベル
	public string name;								//ユーザー名
	public int hero_id;								//貨物船ID
	public int hero_rarity;							//貨物船レアリティ
	public int hero_level;							//貨物船レベル
	public int hero_awakening;						//貨物船覚醒
	public int hero_hp;								//HP
	public int hero_atk;							//攻撃
	public int hero_cannon_skill;					//大砲スキル
	public int hero_cannon_interval;				//大砲インターバル
	public long last_play_time;							//最終ログイン/ログアウト時刻
	public int status;								//状態
	public int is_new;								//新規フレンド(フレンド以外なら0)
	public int rank;								//ゲーム内ランク
	public int share_quest_position_id;				//募集中クエストID
	/// <summary>
	/// Time limit as a timestamp.
	/// </summary>
	public long share_quest_limit_time;				//募集制限時間timestamp
}
