/// <summary>
/// Lookups about a ship's objects.
/// </summary>
public static class ShipObjectUtil
{
	public static string GetObjName(int obj_id)
	{
		return BaseDataManager.GetSvShipObjectData(obj_id).obj_name;
	}
}
