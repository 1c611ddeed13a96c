/// <summary>
/// Values of the server's 0/1 flags (e.g. SvFriendProfileData.is_new).
/// </summary>
public class CommonConstants
{
	public const int OFF = 0;
	public const int ON = 1;
}
