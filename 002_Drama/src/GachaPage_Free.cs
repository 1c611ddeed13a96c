/// <summary>
/// Tab of the gachas drawn with the free gacha point (and the ticket gachas listed with them).
/// </summary>
public class GachaPage_Free : GachaPageBase
{
	public override GachaTypeDef PageType { get { return GachaTypeDef.Normal; } }
}
