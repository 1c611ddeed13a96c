/// <summary>
/// One icon placed over a tagged label's text: the icon, the icon name it replaced, the run of
/// spaces that holds its place, where that run starts and half its width.
/// </summary>
public class IconPlace
{
	public UIIcon icon;
	public string replacer;
	public string replace_str;
	public int start_idx;
	public float space_center;
}
