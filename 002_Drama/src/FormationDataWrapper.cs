using System.Linq;

/// <summary>
/// A formation in the formation editor's list: its position in the list, its data, and what the
/// list shows and sorts by (quest id, template id and fighting power worked out from its ships).
/// </summary>
public class FormationDataWrapper
{
	public int index;
	public BtlShipFormationData data;
	public string set_name;
	public string template_id;
	public int fighting_power;

	public FormationDataWrapper(int index, BtlShipFormationData data, string set_name, string template_id, int fighting_power)
	{
		this.index = index;
		this.data = data;
		this.set_name = set_name;
		this.template_id = template_id;
		this.fighting_power = fighting_power;
	}

	/// <summary>
	/// A copy whose formation data, ships and conditions are new objects, so editing the copy
	/// leaves this one as it is.
	/// </summary>
	public FormationDataWrapper Clone()
	{
		BtlShipFormationOneData[] ones = (data.ship_formation_one ?? new BtlShipFormationOneData[0])
			.Select(n => new BtlShipFormationOneData(n.file_id, n.placement_id, n.x, n.y)).ToArray();
		BtlVictoryConditionData[] conds = (data.victory_conditions ?? new BtlVictoryConditionData[0])
			.Select(n => new BtlVictoryConditionData(n.tgt_type, n.ship_index, n.index)).ToArray();
		IdKey key = (data.key == null) ? null : new IdKey(data.key.id);
		BtlShipFormationData copy = new BtlShipFormationData(key, data.code_name, data.init_x, data.init_y, data.init_dir, ones, conds);
		return new FormationDataWrapper(index, copy, set_name, template_id, fighting_power);
	}

	/// <summary>
	/// Counts the formation's gold and food resource ships (by the ship type of each placement's
	/// ship); empty slots and unknown placements count for nothing.
	/// </summary>
	public void GetResouceShipCount(ref int gold_ship_count, ref int food_ship_count)
	{
		gold_ship_count = 0;
		food_ship_count = 0;
		if (data.ship_formation_one == null)
		{
			return;
		}
		foreach (BtlShipFormationOneData one in data.ship_formation_one)
		{
			if (one.file_id <= -1 || one.placement_id <= -1) continue;

			var placement = DataTableManager.GetLevelData<BtlShipPlacementData>(one.file_id, one.placement_id);
			if (placement == null || placement.ship_place_one == null) continue;

			var ship_data = DataTableManager.GetData<ClShipData>(placement.ship_place_one.ship_id);
			if (ship_data == null) continue;

			if (ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
			{
				gold_ship_count++;
			}
			else if (ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
			{
				food_ship_count++;
			}
		}
	}
}
