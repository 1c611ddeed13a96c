using UnityEngine;

/// <summary>
/// Icon of a crew member: picture, rarity stars and (optionally) level, a selection marker and a
/// highlight frame. Without a crew it shows an empty slot.
/// </summary>
public class CrewIcon : IconBase
{
	/// <summary>
	/// How a selection is shown: Single with a frame, Multi with the pick number.
	/// </summary>
	public enum Marker
	{
		Single,
		Multi,
	}

	[SerializeField] private UITexture	m_texture		= null;
	[SerializeField] private UISprite	m_rarity		= null;	// one star wide in the prefab
	[SerializeField] private UILabel	m_level			= null;
	[SerializeField] private GameObject	m_empty			= null;	// shown for an empty slot
	[SerializeField] private GameObject	m_select_single	= null;
	[SerializeField] private GameObject	m_select_multi	= null;
	[SerializeField] private UILabel	m_select_num	= null;
	[SerializeField] private GameObject	m_select_frame	= null;

	private SvUserCrewData	m_data			= null;
	private Marker			m_select_mode	= Marker.Single;
	private int				m_selected_num	= 0;
	private int				m_star_width	= 0;

	public static CrewIcon Create()
	{
		return Create<CrewIcon>(IconType.Crew);
	}

	/// <summary>
	/// The crew shown, 0 for an empty slot.
	/// </summary>
	public long UserCrewId { get { return (m_data != null) ? m_data.user_crew_id : 0; } }

	public Marker SelectMode
	{
		get { return m_select_mode; }
		set { m_select_mode = value; UpdateMarker(); }
	}

	/// <summary>
	/// 0 is not selected; with Multi the number is shown.
	/// </summary>
	public int SelectedNum
	{
		get { return m_selected_num; }
		set { m_selected_num = value; UpdateMarker(); }
	}

	protected override void Awake()
	{
		base.Awake();
		if (m_rarity != null)
		{
			m_star_width = m_rarity.width;
		}
		UpdateMarker();
		SetSelectFrame(false);
	}

	/// <summary>
	/// Shows a crew, or an empty slot for null; level_visible shows the crew's level.
	/// </summary>
	public void SetCrew(SvUserCrewData data, bool level_visible = false)
	{
		m_data = data;
		bool has = (data != null);
		if (m_empty != null)
		{
			m_empty.SetActive(!has);
		}
		if (m_rarity != null)
		{
			m_rarity.gameObject.SetActive(has && data.rarity > 0);
			if (has && data.rarity > 0)
			{
				m_rarity.width = m_star_width * data.rarity;
			}
		}
		if (m_level != null)
		{
			m_level.gameObject.SetActive(has && level_visible);
			if (has)
			{
				m_level.text = string.Format(Localization.Get("COMMON_ICON_LEVEL"), data.level);
			}
		}
		if (m_texture != null)
		{
			if (has)
			{
				CrewTexture.AttachTo(m_texture, CrewWork.GetVisual(data), CrewTexture.Size.S, true);
			}
			else
			{
				m_texture.mainTexture = null;
				m_texture.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Highlights the icon as the place an action goes to.
	/// </summary>
	public void SetSelectFrame(bool active)
	{
		if (m_select_frame != null)
		{
			m_select_frame.SetActive(active);
		}
	}

	private void UpdateMarker()
	{
		if (m_select_single != null)
		{
			m_select_single.SetActive(m_select_mode == Marker.Single && m_selected_num > 0);
		}
		if (m_select_multi != null)
		{
			m_select_multi.SetActive(m_select_mode == Marker.Multi && m_selected_num > 0);
		}
		if (m_select_num != null)
		{
			m_select_num.text = (m_selected_num > 0) ? m_selected_num.ToString() : string.Empty;
		}
	}
}
