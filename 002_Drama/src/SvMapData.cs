//マップデータ
public class SvMapData
{
	/// <summary>
	/// Per area flags and multipliers for ship and hero stats, experience, rewards and enemy power.
	/// </summary>
	public int area_id;							//エリアID
	public int is_enable;						//有効論理値
	public int is_hard_mode;					//ハードモード有効論理値
	public int base_area;						//拠点マップID
	public float	ship_hp_ratio;				//貨物船の初期HP倍率
	public float	ship_atk_ratio;				//貨物船の初期貨物船ATK倍率
	public float	hero_hp_ratio;				//主役貨物船の初期HP倍率
	public float	hero_atk_ratio;				//主役貨物船の初期ATK倍率
	/// <summary>
	/// Multipliers for hero cannon skill duration and interval.
	/// </summary>
	public float	hero_cannon_skill_ratio;	//主役貨物船の初期大砲スキル発生期間倍率
	public float	hero_cannon_interval_ratio;	//主役貨物船の初期大砲インターバル時間倍率
	public float	exp_ratio;					//経験値倍率
	public float	reward_ratio;				//報酬倍率
	public float	power_ratio;				//敵貨物船戦力倍率
};
