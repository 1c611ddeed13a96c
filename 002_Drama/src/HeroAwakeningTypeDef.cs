/// <summary>
/// A hero's awakening state (SvUserHeroData.awakening_type, the param_0 of a hero unlock record).
/// 1 in an unlock record means the awakening quest is under way, so the awoken value is above it.
/// </summary>
public enum HeroAwakeningTypeDef
{
	Normal		= 0,
	NORMAL		= Normal,
	Awakening	= 2,
	AWAKE		= Awakening,
}
