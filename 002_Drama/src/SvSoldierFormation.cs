/// <summary>
/// The soldiers placed on one ship placement of an area.
/// </summary>
public class SvSoldierFormation
{
	public int area_id;
	public int ship_placement_id;
	public SvSoldierTeamObj[] soldiers;
}
