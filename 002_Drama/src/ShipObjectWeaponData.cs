/// <summary>
/// Table record of one facility weapon (ShipObjectWeaponData.txt).
/// </summary>
public class ShipObjectWeaponData : BinaryData
{
	public int attack;	// AttackData id, 0 = never attacks
	public int attack_frame;	// table frames between shots
	public float attack_kaku;	// firing arc in degrees, < 0 = all round
	public float search_range_out;
	public float search_range_in;
	public float search_range_height;
	public float search_range_low;
	public SEARCH_TYPE search_type;
	public BTL_TGT_TYPE tgt_type;
	public bool tgt_any;	// true: any object when none of tgt_type is found
	public OBJ_FIND_TYPE find_type;
	public bool use_find_tgt;	// true: aims at a found target, false: fires forward
	public string atk_motion;	// motion played on firing, "" = none
	public int atk_during_moving;	// 1: fires while its ship moves
	public int atk_moving_ship;	// 1: fires at a ship that moves
	public float yure;	// shake of its ship on firing
	public float osi;	// recoil of its ship on firing
}
