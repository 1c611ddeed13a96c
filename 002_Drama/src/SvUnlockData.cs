/// <summary>
/// Something the player has unlocked, by item category and id, with one text parameter.
/// </summary>
public class SvUnlockData
{
	public int item_id;
	public int item_category;
	public string param_0;
}
