/// <summary>
/// Table record of a facility at a level (ClShipObjectLevelData.txt).
/// </summary>
public class ClShipObjectLevelData : LevelRecord
{
	public string mdl;	// model name (BtlDef.SHIPOBJ_MDL_PATH), "" = none
	public string texture_name;
	public int grid_range_w;	// footprint in grid cells
	public int grid_range_h;
}
