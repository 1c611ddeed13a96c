/// <summary>
/// Table record of one status change (StatusChangeData.txt, id = STATUS_CHANGE).
/// </summary>
public class StatusChangeData : BinaryData
{
	public STATUS_CHANGE_TYPE st_type;
	public float time;	// seconds it lasts (times the giver's coefficient)
	public float value;	// rate, or damage/heal per second
	public BTL_TGT_TYPE tgt_type;	// CHANGE_TGT_TYPE: the target type forced
	public int eff_play;	// effect play id shown while it lasts, 0 = none
	public int debuff;	// 1: reduced by the debuff resist
}
