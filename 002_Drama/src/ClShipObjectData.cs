/// <summary>
/// Table record of a ship facility kind (ClShipObjectData.txt).
/// </summary>
public class ClShipObjectData : BinaryData
{
	public SHIP_OBJ_TYPE ship_obj_type;
	public SHIP_OBJ_FACILITY ship_obj_facility;
	public SHIP_OBJ_TURN_TYPE ship_obj_turn_type;
	public ATK_TYPE atk_type;
	public BTL_MOVE_TYPE move_type;
	public int obj_caption_uid;
	public int weapon_id;	// ShipObjectWeaponData id, <= 0 = none
	public int[] skill_weapon_id = new int[0];	// skill weapons (ship skills), 0 = none
	public int[] psv_skill_weapon_id = new int[0];	// passive skill weapons, 0 = none
	public SHIP_OBJ_RESOURCE_ID resource_id;
	public SHIP_OBJ_TRAP_ID trap_id;
	public SHIP_OBJ_RAM_ID ram_id;
	public RECOVER_DATA recover_data;	// reward when an enemy breaks it
	public SkillPassiveOneData[] passive_data = new SkillPassiveOneData[0];	// passive effects it gives
	public int status_change;	// StatusChangeData id given to all when it breaks, 0 = none
	public float radius;	// hit radius
	public float hp_disp_time;	// seconds its HP bar shows after a hit
	public float hp_pos_y;
	public float tgt_cursor_pos_y;
	public float dmg_y;	// damage label height
	public int no_hp;	// 1: adds nothing to the ship HP and takes no HP damage
	public int no_damage;	// 1: cannot be hit
	public int no_tgt;	// 1: never targeted or countered
	public int broken_atk;	// AttackData id fired when it breaks, 0 = none
	public int damage_eff;
	public int half_broken_eff;
	public int broken_eff;
	public int critical_eff;
	public string hit_se;
	public string dead_se;
}
