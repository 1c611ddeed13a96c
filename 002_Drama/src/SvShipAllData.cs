/// <summary>
/// One ship of the player: its record key, place on the island and in battle, level, build times,
/// crews (soldiers) and parts (objdata).
/// </summary>
public class SvShipAllData
{
	public long key;
	public float pos_x;
	public float pos_y;
	public float atk_pos_x;
	public float atk_pos_y;
	public int sortie_index;
	public int is_building;
	public int level;
	public int ship_id;
	public SvSoldierTeamObj[] soldiers;
	public SvShipObjectOne[] objdata;
	public long last_build_start_time;
	public long last_build_end_time;
	public int is_drop;
	public int plunder_gold;
	public int plunder_food;
	public int placement_id;
	public int is_new;
}
