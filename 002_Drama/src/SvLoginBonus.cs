//ログインボーナス情報

public class SvLoginBonus
{
	/// <summary>
	/// type above 0 is the daily bonus, 0 is the cumulative bonus.
	/// </summary>
	public int seq_no;								// 通し番号（CSVのNoに相当）
	public int month;								// 月
	public int type;								// type>0: 毎日ログインボーナス, type==0: 累計ログインボーナス
	public SvItemData[] reward_list;				// アイテム報酬リスト
	/// <summary>
	/// 0 claimable, 1 already received.
	/// </summary>
	public int is_received;							// 0:受取可能　1:受け取り済み(ボタン色を変える)
	public int is_featured;							// 0:非選択 1:選択（星マークの表示切り替え）
}
