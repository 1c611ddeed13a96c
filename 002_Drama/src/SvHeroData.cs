//貨物船基礎データ
public class SvHeroData
{
	public int	id;						//貨物船ID
	public int	personal_id;			//個人ID
	public int	growth_type;			//成長タイプID
	public int	max_hp;					//最大HP
	public int	init_hp;				//初期HP
	public int	init_atk;				//初期攻撃力
	public int	max_atk;				//最大攻撃力
	public int	init_rarity;			//初期レアリティ
	public int	init_cannon_skill;		//初期大砲スキル
	public int	max_cannon_skill;		//最大大砲スキル
	public int	init_cannon_interval;	//初期大砲インターバル
	public int	max_cannon_interval;	//最大大砲インターバル
	public int	wanted_poster;			//指名手配ポスターのID
	public int	color;					//陣営の色
	public SkillOneData[] skill_data;	//スキルデータ
	public SkillOneData tokusei_data;	//貨物船特性データ
	public int			is_mob;			//モブ
	public int			is_public;		//公開
	/// <summary>
	/// Only set for SP heroes; the personal id before SP evolve.
	/// </summary>
	public int	sp_pid;					//SP貨物船の場合の未エボルブ個人ID
	public int	sp_add;					//SP貨物船の場合に増加する値
};
/// <summary>
/// One skill entry with its effect id, awakening value and level.
/// </summary>
public class SkillOneData
{
	public int	skill_id;			//スキル効果ID
	public int	awaken;				//覚醒値
	public int	level;				//スキルレベル
}

//スキルデータ
public class SvHeroSkillData
{
	public int		id;				//スキルID
	public string	name;			//スキル名
	public string	explanation;	//スキル説明
}
