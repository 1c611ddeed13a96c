/// <summary>
/// Table record of a placement's extra facilities, found by file id (key.id) and ex id (key.level)
/// (BtlShipPlacementExData.txt); slot i becomes the ship's facility after its base ones.
/// </summary>
public class BtlShipPlacementExData : LevelRecord
{
	public BtlShipObjPlacementOneData[] ship_obj_place_one;
}

/// <summary>
/// One extra facility slot: facility id (0 or less = empty) and its level.
/// </summary>
[System.Serializable]
public class BtlShipObjPlacementOneData
{
	public int ship_obj_id;
	public int lv;
}
