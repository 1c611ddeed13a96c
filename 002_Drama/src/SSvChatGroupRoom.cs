/// <summary>
/// Holds one group chat room's channel, title, user count and password field.
/// </summary>
public class SSvChatGroupRoom
{
	public int		chan;
	public string	title;
	public int		user_num;
	public sbyte	password;
};
