public class SvPvPPointData
{
	/// <summary>
	/// Points for a win and for a loss.
	/// </summary>
	public int win_my_rank_point;		//ランクポイント：勝利
	public int lose_my_rank_point;		//ランクポイント：敗北
	public int win_my_deco_point;		//顕示ポイント：勝利
	public int lose_my_deco_point;		//顕示ポイント：敗北
}
