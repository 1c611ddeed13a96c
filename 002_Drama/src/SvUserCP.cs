/// <summary>
/// The player's premium currency: free, bought and total.
/// </summary>
public class SvUserCP
{
	public int cp_free;
	public int cp_buy;
	public int cp_total;
}
