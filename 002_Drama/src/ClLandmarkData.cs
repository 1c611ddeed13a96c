/// <summary>
/// Table record of a landmark on the home island (key: landmark id).
/// </summary>
public class ClLandmarkData : BinaryData
{
	public int name;				// text id of the name
	public int button_text;			// text id of the action button
	public int effect_text;			// text id of the effect caption, 0 for none
	public int flavor_text;			// text id of the description
	public string parent_object;	// child of the island's "null:null" node the model sits under
	public string tree_object;		// child of the island's "tree:tree" node hidden by it, or "NONE"
}
