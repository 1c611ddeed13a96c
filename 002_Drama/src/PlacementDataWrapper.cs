/// <summary>
/// A placement the formation editor offers, with the two ids it is found by.
/// </summary>
public class PlacementDataWrapper
{
	public int file_id;
	public int placemet_id;
	public BtlShipPlacementData data;

	public PlacementDataWrapper(int file_id, int placemet_id, BtlShipPlacementData data)
	{
		this.file_id = file_id;
		this.placemet_id = placemet_id;
		this.data = data;
	}
}
