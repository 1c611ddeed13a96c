/// <summary>
/// A resource store of a facility. When an enemy store is destroyed the player takes its share of
/// the ship's plunder (gold or food, split evenly among the ship's stores of that kind).
/// </summary>
public class ShipObjectResource : ShipObjectComponent
{
	private bool m_plundered;

	public override void Init(int ship_idx)
	{
		m_plundered = false;
	}

	public override void ObjectDestroy()
	{
		if (m_plundered || !BtlFunc.IsEnemy(m_pl_idx) || m_ship_obj.m_owner == null)
		{
			return;
		}
		m_plundered = true;
		Ship ship = m_ship_obj.m_owner;
		SHIP_OBJ_RESOURCE_ID kind = m_ship_obj_data.resource_id;
		int total = (kind == SHIP_OBJ_RESOURCE_ID.GOLD) ? ship.m_ship_all_data.plunder_gold : ship.m_ship_all_data.plunder_food;
		int stores = 0;
		foreach (ShipObject obj in ship.GetShipObject())
		{
			if (obj != null && obj.m_cl_ship_obj_data.resource_id == kind) { ++stores; }
		}
		if (stores > 0 && total > 0)
		{
			BtlMain.GetBtlMain().m_game_param.AddPlunder(kind, total / stores);
		}
	}
}
