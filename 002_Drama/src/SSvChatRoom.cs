/// <summary>
/// Holds a chat room's channel, category, name and posting permission.
/// </summary>
public class SSvChatRoom
{
	public int		chan;
	public string	cat;
	public string	name;
	public int		say;	// 0:発言不可 1:発言可
};
