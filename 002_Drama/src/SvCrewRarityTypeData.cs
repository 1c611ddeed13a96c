//船員レアリティタイプデータ
public class SvCrewRarityTypeData
{
	/// <summary>
	/// Food multipliers per rarity within a rarity type.
	/// </summary>
	public int		rarity_type;		//艦員のレアリティタイプ
	public SvCrewRarityData[]	rarity;	//レアリティデータ
};
//船員レアリティデータ
public class SvCrewRarityData
{
	public int		rarity_id;			//艦員のレアリティID
	public float	level_up_coefficient;	//食料倍率の上昇割合
	public float	fire_coefficient;	//ダメージが発生する食料倍率
};
