//貨物船レアリティデータ
public class SvHeroRarityData
{
	/// <summary>
	/// Per rarity caps and stat multipliers; slots start at init_slot_num and go up to
	/// max_slot_num.
	/// </summary>
	public int	id;						//貨物船のレアリティID
	public int	levelcap;				//レベルの最大値
	public float material_coefficient;	//基礎消費経験値の倍率
	public int	evolve_req_resource;	//進化に必要なリソースの値
	public int	evolve_req_num;			//進化に必要な個数
	public float atk_coefficient;		//基本攻撃力比
	public float hp_coefficient;		//基本HP比
	public float cannon_skill_coefficient;	//大砲スキル比
	public float cannon_interval_coefficient;	//大砲インターバル比
	public int	init_slot_num;			//初期状態での貨物船のスロット数
	public int	max_slot_num;			//最大で持つことのできる貨物船のスロット数
};
