/// <summary>
/// Priority of a battle motion (BtlMotionData.prio). A motion of lower priority cannot replace a
/// running one; damage motions and above block skills.
/// </summary>
public enum BTL_MOTION_PRIO
{
	NORMAL,
	ATTACK,
	SKILL,
	DAMAGE_NORMAL,
	DAMAGE_BIG,
	DEAD,
}
