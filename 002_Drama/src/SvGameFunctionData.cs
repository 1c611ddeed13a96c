/// <summary>
/// Which game functions the server enables; each enable_ flag is 1 when on.
/// </summary>
public class SvGameFunctionData
{
	public int enable_chat;
	public int enable_invite;
	public int enable_store;
	public int enable_picture_book;
	public int enable_pvp;
	public int enable_ranking;
	public int enable_noah;
	public int enable_credits;
	public int enable_help;
}
