/// <summary>
/// Tab of the paid gachas.
/// </summary>
public class GachaPage_Premium : GachaPageBase
{
	public override GachaTypeDef PageType { get { return GachaTypeDef.Premium; } }
}
