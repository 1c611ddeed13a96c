//PVP結果データ
public class SvPvPResultData
{
	/// <summary>
	/// Rank, rank points and deco points before and after a PvP battle.
	/// </summary>
	public int opponent_rank_point_before;				//対戦者の以前のランクポイント
	public int opponent_rank_point;						//対戦者のランクポイント
	public int opponent_rank;							//対戦者の順位
	public int my_deco_point;							//今現在の貨物船の戦力ポイント
	public int my_deco_point_before;					//以前の貨物船の戦力ポイント
	public int my_rank_before;							//順位前
	public int my_rank;									//順位後
	public int my_rank_point_before;					//変動前ランクポイント
	public int my_rank_point;							//変動後ランクポイント
}
