/// <summary>
/// Item kinds: the item category of SvItemData and the item_def_id of ClItemData share these
/// numbers.
/// </summary>
public enum ITEM_KIND
{
	HERO					= 6,
	STAMINA_ITEM			= 8,
	PVP_ITEM				= 9,
	GACHA_REAPLING			= 10,
	GACHA_CANNON_TICKET		= 11,
	LANDMARK				= 12,
	SHIP_DRAWING			= 17,
	HERO_WANTED_POSTER		= 18,
	STAMINA_FULL_ITEM		= 19,
	TRAINING_ITEM_BLUE		= 100,
	TRAINING_ITEM_YELLOW	= 200,
	TRAINING_ITEM_RED		= 300,
}
