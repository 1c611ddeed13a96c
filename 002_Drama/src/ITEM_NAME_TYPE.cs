/// <summary>
/// Where the name of an item comes from (ClItemData.name_type).
/// </summary>
public enum ITEM_NAME_TYPE
{
	LOCALTEXT,			// Localization key name_id
	SHIP,				// ship name of the item id
	SHIP_OBJECT,		// ship object name of the item id
	HERO,				// hero name of the item id
	CREW,
	LANDMARK,			// landmark name of the item id
	STAMINA,
	PVP,
	HERO_WANTED_POSTER,	// name_id formatted with the hero of the item id
	SHIP_DRAWING,		// name_id formatted with the ship of the item id
	TRAINING_ITEM,		// training item data
	RESOURCE_TICKET,	// resource ticket data
}
