/// <summary>
/// What a battle motion attacks with (BtlMotionData.motion_atk_type); NONE for motions that do not
/// attack.
/// </summary>
public enum MOTION_ATTACK_TYPE
{
	NONE,
	ATTACK,
	SKILL,
}
