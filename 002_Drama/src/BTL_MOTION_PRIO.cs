/// <summary>
/// Priority of a battle motion (BtlMotionData.prio); damage motions and above block skills.
/// </summary>
public enum BTL_MOTION_PRIO
{
	NORMAL,
	DAMAGE_NORMAL,
}
