/// <summary>
/// Table record of a mother-ship cannon kind (ClShipCannonData.txt).
/// </summary>
public class ClShipCannonData : BinaryData
{
	public int attack_id;	// AttackData id
	public int def_atk_on;	// 1: fires on its own for the enemy side
	public BTL_TGT_TYPE def_tgt_type;	// target type of that auto fire
	public string icon_name;
}
