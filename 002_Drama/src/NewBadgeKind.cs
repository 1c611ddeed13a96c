/// <summary>
/// Badge kinds that windows clear on SimNewBadgeManager.InvalidateBadge when they close; each is a
/// GmDefBadge bit.
/// </summary>
public class NewBadgeKind
{
	/// <summary>The PvP log (LOG badge).</summary>
	public const int PvP = GmDefBadge.LOG;
}
