//船員成長タイプデータ
public class SvCrewGrowthTypeData
{
	/// <summary>
	/// Food needed per crew level for one growth type; the three food thresholds are kept
	/// separately.
	/// </summary>
	public int		growth_type;		//船員の成長タイプのID
	public SvCrewLevelData[]	level;		//レベルデータ
};
//船員レベルデータ
public class SvCrewLevelData
{
	public int		level_id;			//レベルID
	public int		req_food;			//次のレベルに行くのに消費する食料の量
	public int		req_food_lv;		//レベルがアップする食料の量
	public int		req_food_fire;		//火が消える食料の量
};
