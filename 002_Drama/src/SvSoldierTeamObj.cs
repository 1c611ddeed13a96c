/// <summary>
/// A hero with the crews assigned to it.
/// </summary>
public class SvSoldierTeamObj
{
	public SvUserHeroData hero;
	public SvUserCrewData[] crew_list;
}
