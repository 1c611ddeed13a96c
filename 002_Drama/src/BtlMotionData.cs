/// <summary>
/// Table record of a battle motion, found by BTL_MOTION (BtlMotionData.txt).
/// </summary>
public class BtlMotionData : BinaryData
{
	public string				name;				// clip name in the motion set
	public MOTION_ATTACK_TYPE	motion_atk_type;
	public BTL_MOTION_PRIO		prio;
	public int					weapon_off;			// 1 hides the weapons during the motion
	public float				scale;				// model scale during the motion
}
