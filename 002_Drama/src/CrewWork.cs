/// <summary>
/// What the screens show of one of the player's crew members: its name, crew type and look.
/// Built from the crew's record when created.
/// </summary>
public class CrewWork
{
	private readonly string		m_name;
	private readonly int		m_crew_type;
	private readonly CrewVisual	m_visual;

	/// <summary>
	/// The crew must be among UserDataManager.Crews.
	/// </summary>
	public CrewWork(long user_crew_id)
	{
		SvUserCrewData data = UserDataManager.Crews[user_crew_id];
		m_name			= data.name;
		m_crew_type		= GetCrewType(data);
		m_visual		= GetVisual(data);
	}

	public string		Name		{ get { return m_name; } }
	public int			CrewType	{ get { return m_crew_type; } }
	public CrewVisual	Visual		{ get { return m_visual; } }

	/// <summary>
	/// Crew type of a crew record, from the crew master data (0 if the crew id is unknown).
	/// </summary>
	public static int GetCrewType(SvUserCrewData data)
	{
		SvCrewData crew;
		if (BaseDataManager.GetBaseData().crewList.TryGetValue(data.crew_id, out crew) && crew != null)
		{
			return crew.crew_type_id;
		}
		return 0;
	}

	/// <summary>
	/// Look of a crew record: its crew type and its visual id.
	/// </summary>
	public static CrewVisual GetVisual(SvUserCrewData data)
	{
		return new CrewVisual(GetCrewType(data), data.visual_id);
	}
}
