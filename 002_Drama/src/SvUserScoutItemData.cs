/// <summary>
/// One slot of the player's scout line-up.
/// </summary>
public class SvUserScoutItemData
{
	public int index;
	public int lineup_id;
	public long param_id;
	public int item_type;
	public int num;
}
