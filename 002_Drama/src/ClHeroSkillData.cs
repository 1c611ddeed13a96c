/// <summary>
/// Table record of a hero skill (ClHeroSkillData.txt).
/// </summary>
public class ClHeroSkillData : BinaryData
{
	public BTL_SKILL_TYPE skill_type;
	public int attack_id;	// AttackData id of the active attack
	public BTL_MOTION motion;	// motion of the active skill
	public BTL_CAMERA camera_type;
	public SKILL_ATTACK_RANGE_TYPE skill_range_type;
	public float first_wait_time;	// seconds before the first charge
	public float interval;	// seconds of each charge
	public int need_target;	// 1: fires only with a target
	public int ship_skill_attack_idx;	// skill weapon of the ship fired, -1 = none
	public int sub_skill_id;	// skill chained after it, 0 = none
	public int psv_atk_id;	// AttackData id replacing a normal attack
	public BTL_MOTION psv_atk_motion;
	public int psv_atk_prob;	// percent
	public int psv_ship_weapon_idx;	// passive weapon of the ship fired with a cannoneer shot, -1 = none
	public int psv_ship_weapon_prob;	// percent
	public HeroSkillPassiveData[] passive_data = new HeroSkillPassiveData[0];	// passive effects
	public HERO_VOICE_ID hero_voice_id;
	public int stop_clear_frame;
	public int stop_clear_damage_frame;
}
