/// <summary>
/// One part (weapon or facility) of a player ship: ids, level, stats and build times.
/// </summary>
public class SvShipObjectOne
{
	public long user_ship_id;
	public long user_ship_obj_id;
	public int index;
	public int level;
	public int obj_id;
	public int hp;
	public int atk;
	public int is_building;
	public long last_build_start_time;
	public long last_build_end_time;
}
