/// <summary>
/// Ship kind questions answered from the ClShipData table.
/// </summary>
public static class ShipUtil
{
	/// <summary>
	/// The ship's type; an id with no table row counts as a MAIN ship.
	/// </summary>
	public static BTL_SHIP_TYPE GetShipType(int ship_id)
	{
		ClShipData data = DataTableManager.GetData<ClShipData>(ship_id);
		return data != null ? data.ship_type : BTL_SHIP_TYPE.MAIN;
	}

	public static bool IsMotherShip(int ship_id)
	{
		return GetShipType(ship_id) == BTL_SHIP_TYPE.MOTHER;
	}

	/// <summary>
	/// A mother ship that only enemies sail (it has no player colour materials).
	/// </summary>
	public static bool IsEnemyPrivateShip(int ship_id)
	{
		ClShipData data = DataTableManager.GetData<ClShipData>(ship_id);
		return data != null && data.enemy_private == 1;
	}

	/// <summary>
	/// A real ship, not a monster, dragon or fort.
	/// </summary>
	public static bool IsShip(int ship_id)
	{
		switch (GetShipType(ship_id))
		{
		case BTL_SHIP_TYPE.MONSTER:
		case BTL_SHIP_TYPE.DRAGON:
		case BTL_SHIP_TYPE.FORT:
		case BTL_SHIP_TYPE.FORT_SUB:
			return false;
		}
		return true;
	}

	public static bool IsFort(int ship_id)
	{
		BTL_SHIP_TYPE type = GetShipType(ship_id);
		return type == BTL_SHIP_TYPE.FORT || type == BTL_SHIP_TYPE.FORT_SUB;
	}

	/// <summary>
	/// Wall height level of a fort (1 to 3), 0 for every other ship.
	/// </summary>
	public static int GetFortHeightLv(int ship_id)
	{
		if (!IsFort(ship_id))
		{
			return 0;
		}
		ClShipData data = DataTableManager.GetData<ClShipData>(ship_id);
		return data != null ? data.fort_height_lv : 0;
	}

	/// <summary>
	/// An expedition ship is sunk when none of its basic facilities has HP left.
	/// </summary>
	public static bool IsDeadInExpedition(SvExpeditionSaveShip ship)
	{
		if (ship == null || ship.basic_facility_hp == null || ship.basic_facility_hp.Length == 0)
		{
			return false;
		}
		foreach (int hp in ship.basic_facility_hp)
		{
			if (hp > 0)
			{
				return false;
			}
		}
		return true;
	}
}
