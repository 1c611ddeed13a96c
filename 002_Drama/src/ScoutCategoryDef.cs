/// <summary>
/// What a scout lineup slot sells; cast from SvScoutLineupData.scout_category_type. 0 is no
/// category (a cell that was never given one), which the shops treat as unknown.
/// </summary>
public enum ScoutCategoryDef
{
	Hero = 1,
	Crew = 2,
	Item = 3,
	StayHero = 4,
}
