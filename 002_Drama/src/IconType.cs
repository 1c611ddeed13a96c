/// <summary>
/// Kinds of list icon; IconBase.Create picks the prefab by it.
/// </summary>
public enum IconType
{
	Hero,
	Crew,
	Item,
	ItemLoginBonus,
}
