/// <summary>
/// Table record of a sea area of the quest map (MapArea.txt, id = area_id): its title, the dramas
/// told before and after its story, the banner of an event area, and where its hubs (the quest
/// positions, position_id 1, 2, ...) lie on the area's map block.
/// </summary>
public class MapArea : BinaryData
{
	public string	title_id;	// Localization key of the title
	public string	prologue;	// drama file told when the area opens ("" or NONE: none)
	public string	epilogue;	// drama file told after its last story quest ("" or NONE: none)
	public string	banner;		// banner sprite of an event area ("": a plain area)
	public int[]	hub_x;		// hub positions on the block, by position_id - 1
	public int[]	hub_y;

	public string GetTitle()
	{
		return string.IsNullOrEmpty(title_id) ? string.Empty : Localization.Get(title_id);
	}

	public string GetPrologue()
	{
		return prologue ?? string.Empty;
	}

	public string GetEpilogue()
	{
		return epilogue ?? string.Empty;
	}

	public string GetBanner()
	{
		return banner ?? string.Empty;
	}
}
