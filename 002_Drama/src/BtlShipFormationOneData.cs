/// <summary>
/// One ship of a formation: the placement it is built from (BtlShipPlacementData, found by file id
/// and placement id; -1 marks an empty slot) and its offset from the formation's start position.
/// </summary>
[System.Serializable]
public class BtlShipFormationOneData
{
	public int file_id;
	public int placement_id;
	public float x;
	public float y;

	public BtlShipFormationOneData()
	{
	}

	public BtlShipFormationOneData(int file_id, int placement_id, float x, float y)
	{
		this.file_id = file_id;
		this.placement_id = placement_id;
		this.x = x;
		this.y = y;
	}
}
