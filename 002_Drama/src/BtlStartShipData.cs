/// <summary>
/// One ship of a battle side.
/// </summary>
public class BtlStartShipData
{
	public int btl_ship_id;
	public string name;
	public SvShipAllData ship_all_data;
	public float speed;
	public float curve;
}
