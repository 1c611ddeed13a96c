/// <summary>
/// Item kinds shown on the item tab of the item box (ClItemData.item_def_id, also compared with
/// SvItemData.category).
/// </summary>
public enum Item
{
	GROWTH_AP			= 8,	// stamina potion
	GROWTH_COST_PVP		= 9,	// PvP stamina potion
	GROWTH_G_TICKET		= 10,	// gacha ticket
	GROWTH_F_TICKET		= 11,	// gacha ticket
	EQUIP_WEAPON		= 100,	// training materials
	EQUIP_ALMOR			= 200,
	EQUIP_ACCESSORY		= 300,
	RESOURCE_GOLD		= 1000,	// gold ticket (the item id is the amount)
	RESOURCE_FOOD		= 2000,	// food ticket (the item id is the amount)
}
