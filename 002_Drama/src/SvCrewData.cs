//貨物船船員データ
public class SvCrewData
{
	/// <summary>
	/// Crew base stats, scaling from init to max.
	/// </summary>
	public int	id;						//船員ID
	public int	crew_type_id;			//船員タイプID
	public int	unit_type_id;			//配属できる部隊ID(兵科と砲兵適用)
	public int	growth_type;			//成長タイプID
	public int	init_hp;				//初期HP
	public int	max_hp;					//最大HP
	public int	init_atk;				//初期攻撃力
	public int	max_atk;				//最大攻撃力
};
