//貨物船レベルデータ
public class SvHeroGrowthTypeData
{
	/// <summary>
	/// Experience needed at each level for one growth type.
	/// </summary>
	public	int	growth_type;			//貨物船の成長タイプのID
	public SvHeroLevelData[] level;		//レベルデータ
};
public class SvHeroLevelData
{
	public	int	level_id;				//貨物船のレベルID
	public	int	req_exp;				//次のレベルに行くために必要な経験値
};
