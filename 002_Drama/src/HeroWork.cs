/// <summary>
/// What the lists show of one of the player's heroes, read from its record when created.
/// </summary>
public class HeroWork
{
	private readonly SvUserHeroData m_data;

	/// <summary>
	/// The hero must be among UserDataManager.Heroes.
	/// </summary>
	public HeroWork(long user_hero_id)
	{
		m_data = UserDataManager.Heroes[user_hero_id];
	}

	public int HeroId	{ get { return m_data.hero_id; } }
	public int Level	{ get { return m_data.level; } }
	public bool IsLeader	{ get { return m_data.is_leader == 1; } }
	public bool IsAwoken	{ get { return HeroUtil.IsAwoken(m_data.hero_id); } }

	/// <summary>
	/// Unit type of the hero (ClHeroData.unit_type), -1 if the hero has no table record.
	/// </summary>
	public int UnitType
	{
		get
		{
			ClHeroData cl_data = DataTableManager.GetData<ClHeroData>(m_data.hero_id);
			return (cl_data != null) ? cl_data.unit_type : -1;
		}
	}

	public string GetTexturePath(CharacterData.CHARA_TEX_SIZE size)
	{
		return HeroUtil.GetTexturePath(m_data.hero_id, size);
	}
}
