/// <summary>
/// One mast of a ship: the mast facility and whether it still stands.
/// </summary>
public class Mast
{
	public int m_index;
	public ShipObject m_ship_object;

	public BTL_MAST_STATE State
	{
		get
		{
			if (m_ship_object == null) { return BTL_MAST_STATE.NONE; }
			return m_ship_object.IsLive() ? m_ship_object.m_obj_mast_data.mast_state : BTL_MAST_STATE.DOWNED;
		}
	}
}
