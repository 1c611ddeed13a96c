/// <summary>
/// Table record of a ship at a level (ClShipLevelData.txt).
/// </summary>
public class ClShipLevelData : LevelRecord
{
	public string base_mdl;	// model name
	public string col_mdl;	// collision model name (not ships)
	public string texture_name;
	public int[] base_obj = new int[5];	// facility ids on the _baseobj_0N_ nodes, 5 long, <= 0 = none
	public int[] cannon = new int[0];	// cannon kinds on the _basecannon_NN_ nodes, 14 long, -1 = none
	public int grid_id;	// ShipGrid data id, <= 0 = 1x1 grid
	public float coll_size_x;
	public float coll_size_y;
	public float coll_size_z;
	public int eff_move_wake;	// effect play id while moving
	public int eff_stop_wake;	// effect play id while stopped
}
