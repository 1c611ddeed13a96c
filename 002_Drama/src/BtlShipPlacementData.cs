/// <summary>
/// Table record of a ship placement, found by file id (key.id, an area) and placement id
/// (key.level) (BtlShipPlacementData.txt): which ship at which level, extra facilities
/// (BtlShipPlacementExData by ex_id, 0 or less for none), and the names the formation editor lists
/// and sorts it by. set_name is the quest id it belongs to ("0" = shared, "-1" = none), template_id
/// its template ("-1" = none).
/// </summary>
public class BtlShipPlacementData : LevelRecord
{
	public string code_name;
	public string set_name;
	public string template_id;
	public int ex_id;
	public BtlShipPlacementOneData ship_place_one;
}

/// <summary>
/// The ship of a placement: ship id and ship level.
/// </summary>
[System.Serializable]
public class BtlShipPlacementOneData
{
	public int ship_id;
	public int lv;
}
