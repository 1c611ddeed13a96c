/// <summary>
/// The badges other windows clear by name, each the GmDefBadge bit it stands for.
/// </summary>
public partial class SimNewBadgeManager
{
	public enum BadgeType
	{
		FriendName = GmDefBadge.FRIEND,
	}
}
