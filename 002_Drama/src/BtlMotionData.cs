/// <summary>
/// Table record of a battle motion (BtlMotionData.txt, id = BTL_MOTION).
/// </summary>
public class BtlMotionData : BinaryData
{
	public string name;	// clip name in the motion set
	public MOTION_ATTACK_TYPE motion_atk_type;
	public BTL_MOTION_PRIO prio;
	public int frame;	// length in table frames, 0 = loops until another motion starts
	public BTL_MOTION next;	// motion after a one-shot clip ends, NONE = IDLE
	public int weapon_off;	// 1: hides the weapons
	public float scale;	// model scale during the motion
}
