/// <summary>
/// Effects of crew skills (SvCrewSkillData.effect_id); effect_param is a percentage.
/// </summary>
public enum CREW_SKILL_EFFECT
{
	NONE,
	HP_UP,
	ATK_UP,
	CANNON_SKILL_UP,
	CANNON_INTERVAL_UP,
	SHIP_ATTACK_UP,
	SOLDIER_ATTACK_UP,
	MONSTER_ATTACK_UP,
	SHIP_DEFENSE_UP,
	SOLDIER_DEFENSE_UP,
	MONSTER_DEFENSE_UP,
	SKILL_INTERVAL_UP,
	MOVE_SPEED_UP,
	SWIM_SPEED_UP,
	CRITICAL_UP,
	EXP_UP,
}
