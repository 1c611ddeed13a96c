//貨物船進化比データ
public class SvHeroEvolutionData
{
	/// <summary>
	/// Stat multipliers applied on evolve, keyed by rarity id.
	/// </summary>
	public int	id;						//貨物船のレアリティID
	public float atk_coefficient;		//エボルブ時の攻撃力比
	public float hp_coefficient;		//エボルブ時のHP比
	public float cannon_skill_coefficient;	//エボルブ時の大砲スキル比
	public float cannon_interval_coefficient;	//エボルブ時の大砲インターバル比
};
