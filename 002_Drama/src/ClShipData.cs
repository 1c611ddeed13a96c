/// <summary>
/// Table record of a ship kind (ClShipData.txt).
/// </summary>
public class ClShipData : BinaryData
{
	public BTL_SHIP_TYPE ship_type;
	public string code_name;
	public string category_icon_name;
	public int ship_caption_uid;
	public int design_drawing_uid;
	public BTL_SORTIE_LINE_TYPE sortie_line_type;
	public SHIP_MOVE_TYPE move_type;
	public BTL_SORTIE_LINE_TYPE move_to_line;	// STRAIGHT_TO_ANY_LINE: the enemy line aimed at
	public int damaged_ram;	// 1: rams can damage it
	public int knock_back_off;	// 1: not pushed by hits
	public int push;	// 1: pushes the ship it meets
	public int push_block;	// 1: cannot be pushed
	public int stop_hit_enemy_ship;	// 1: stops when it meets an enemy ship
	public int stop_hit_my_ship;	// 1: stops when it meets a stopped own ship
	public int stop_hit_find_ship;
	public float sail_transparent_start;
	public float sail_transparent_end;
	public int eff_full_broken;	// effect play id when it sinks
	public int enemy_private;	// 1: a mother ship only enemies sail
	public int fort_height_lv;	// forts: wall height level 1 to 3
}
