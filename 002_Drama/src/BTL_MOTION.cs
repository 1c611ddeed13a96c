/// <summary>
/// Battle motion of a character; the value is the BtlMotionData id. Motions WAIT..MAX-1 are copied
/// from the unit type's motion set.
/// </summary>
public enum BTL_MOTION
{
	NONE = 0,
	WAIT,
	IDLE,
	WALK,
	JUMP,
	FALL,
	SWIM,
	ATTACK_01,
	ATTACK_02,
	ATTACK_03,
	SKILL_01,
	SKILL_02,
	DAMAGE,
	DEAD,
	WIN,
	LOSE,
	CANNONEER,
	IDLE_AJITO_GYM,
	IDLE_AJITO_LYING,
	MAX,
}
