/// <summary>
/// Bits of the player's new-content badge flags (UserDataManager.NewBadgeFlags), one per menu.
/// FRIEND is worked out from the friend list, the others come from the server.
/// </summary>
public static class GmDefBadge
{
	public const int MAIL_BOX		= 1 << 0;
	public const int FRIEND			= 1 << 1;
	public const int PERIOD_MISSION	= 1 << 2;
	public const int LOG			= 1 << 3;
	public const int EVENT_MISSION	= 1 << 4;
	public const int SHOP			= 1 << 5;
}
