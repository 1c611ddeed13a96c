/// <summary>
/// Shape of a skill's range (ClHeroSkillData.skill_range_type). The _HIT kinds are areas the hits
/// land in, the _RANGE kinds areas the effect reaches; the _TARGET circles sit on the target, the
/// LINE kinds run along the skill's direction.
/// </summary>
public enum SKILL_ATTACK_RANGE_TYPE
{
	NONE_HIT,
	CIRCLE_HIT,
	CIRCLE_HIT_TARGET,
	LINE_HIT,
	NONE_RANGE,
	CIRCLE_RANGE,
	CIRCLE_RANGE_TARGET,
	LINE_RANGE,
	LINE_RANGE_XZ,
	LINE_RANGE_GRAD,
	LINE_RANGE_GRAD_XZ,
}
