/// <summary>
/// One resource producer of the player: what it makes (type), how much it holds (value, max), its
/// hourly rate and when it fills (max_time).
/// </summary>
public class SvProductAllData
{
	public long user_product_id;
	public int type;
	public int max;
	public long max_time;
	public int value;
	public int per_hour;
}
