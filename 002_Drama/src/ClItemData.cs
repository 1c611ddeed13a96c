/// <summary>
/// Table record of an item kind, found by its category (ClItemData.txt).
/// </summary>
public class ClItemData : BinaryData
{
	public int				item_def_id;		// ITEM_KIND / Item of the kind's use; 0 has no use
	public ITEM_NAME_TYPE	name_type;
	public string			name_id;			// Localization key of the name (or its format)
	public string			explanation_id;		// Localization key of the explanation, "NONE" for none
	public string			icon_name;			// sprite of the item icon
}
