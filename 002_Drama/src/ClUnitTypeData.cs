/// <summary>
/// Table record of a unit type (ClUnitTypeData.txt): how a hero of the type moves and attacks.
/// </summary>
public class ClUnitTypeData : BinaryData
{
	public UNIT_TYPE unit_type;
	public BTL_MOVE_TYPE move_type;
	public string motion_set;	// motion set prefab (BtlDef.MOTION_SET_PATH)
	public string icon_name;
	public int attack_id;	// AttackData id of the normal attack
	public float radius;
	public float shadow_size;
	public float offset_y;	// flying height
}
