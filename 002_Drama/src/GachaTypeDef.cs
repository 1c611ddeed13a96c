/// <summary>
/// Kind of a gacha content, and the tab a pack is listed on (SvGachaPack.tab_type holds this
/// value): Normal is the free point tab, Premium the paid tab, Area the area gacha, which this
/// version shows no content for.
/// </summary>
public enum GachaTypeDef
{
	Normal,
	Premium,
	Area,
}
