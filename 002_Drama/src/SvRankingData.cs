public class SvRankingData
{
	/// <summary>
	/// Ranking event held between start and end.
	/// </summary>
	public int id;							//ランキングID
	public string name;						//ランキング種類
	public int ct_type;						//設定種別
	public int ct_id;						//設定種別値
	public long start;					//開催期間
	public long end;					//開催期間
};
