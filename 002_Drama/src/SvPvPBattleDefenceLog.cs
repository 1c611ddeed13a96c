//迎撃ログ情報
public class SvPvPBattleDefenceLog
{
	/// <summary>
	/// Log of a defence, with loot lost.
	/// </summary>
	public long			defence_log_id;			//迎撃ログID
	public string		name;					//対戦相手プロフィール名
	/// <summary>
	/// Declared as int, so a null from the server cannot be held here.
	/// </summary>
	public int			user_id;				//対戦相手ID     ゲスト時はnullで帰ってくる設計にして、Ｕｉで表示非表示判定をする
	public int			level;					//対戦相手レベル
	public int			rank_point;				//対戦相手ランクポイント
	public int			is_succeed;				//成功可否
	public int			gold;					//奪われるゴールド
	public int			food;					//奪われる食料
	public int			star;					//奪われる星
	public int			rank_point_changed;		//ランクポイントの増減
	public int			is_new;					//新規ログ
	public long			battle_date;			//戦闘日時
	public SvShipAllData[]	party;				//部隊編成情報
	/// <summary>
	/// Whether a revenge attack is allowed.
	/// </summary>
	public int			revenge_type;			//リベンジ可否
}
