/// <summary>
/// One pending talk of a hero or of one of its crew: a drama to play or a line to say.
/// </summary>
public class UnitCommunicate
{
	public UNIT_COMMU_TYPE type;
	public int? quest_id;			// awakening quest opened by the drama
	public long user_hero_id;
	public long user_crew_id;		// 0 for the hero's own talk
	public int hero_id;
	public int crnt_progress;		// milestone this talk reaches
	public string drama_name;		// drama to play, or null for a line
	public SvUnitCommuData serif;	// the line, or null for a drama
}
