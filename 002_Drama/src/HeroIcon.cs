using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icon of a hero: picture, colour frame, unit type, rarity stars and level, with the NEW, lock and
/// leader marks and a selection marker (a frame for a single choice, a number for several).
/// </summary>
public class HeroIcon : IconBase
{
	/// <summary>
	/// How a selection is shown: Single with a frame, Multi with the pick number.
	/// </summary>
	public enum Marker
	{
		Single,
		Multi,
	}

	[SerializeField] private	UITexture	m_texture		= null;
	[SerializeField] private	UISprite	m_frame			= null;
	[SerializeField] private	UISprite	m_type_icon		= null;
	[SerializeField] private	UISprite	m_rarity		= null;	// one star wide in the prefab
	[SerializeField] private	UILabel		m_level			= null;
	[SerializeField] private	GameObject	m_new			= null;
	[SerializeField] public		UISprite	m_lock			= null;
	[SerializeField] private	GameObject	m_leader		= null;
	[SerializeField] private	GameObject	m_hero_frame	= null;
	[SerializeField] private	GameObject	m_select_single	= null;
	[SerializeField] private	GameObject	m_select_multi	= null;
	[SerializeField] private	UILabel		m_select_num	= null;

	private SvUserHeroData	m_user_data		= null;
	private SvHeroData		m_sv_data		= null;
	private object			m_data			= null;
	private Marker			m_select_mode	= Marker.Single;
	private int				m_selected_num	= 0;
	private bool			m_level_visible	= true;
	private bool			m_frame_visible	= true;
	private bool			m_silhouette	= false;
	private int				m_star_width	= 0;
	private string			m_tex_path		= null;

	public static HeroIcon Create()
	{
		return Create<HeroIcon>(IconType.Hero);
	}

	/// <summary>
	/// The player's hero shown, or null when the icon was set from master data only.
	/// </summary>
	public SvUserHeroData UserData { get { return m_user_data; } }

	/// <summary>
	/// Master data of the hero shown.
	/// </summary>
	public SvHeroData SvData { get { return m_sv_data; } }

	/// <summary>
	/// Free slot for the owner's own record of the icon.
	/// </summary>
	public object Data
	{
		get { return m_data; }
		set { m_data = value; }
	}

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

	public bool LevelVisible
	{
		get { return m_level_visible; }
		set
		{
			m_level_visible = value;
			if (m_level != null) m_level.gameObject.SetActive(value);
		}
	}

	public bool FrameVisible
	{
		get { return m_frame_visible; }
		set
		{
			m_frame_visible = value;
			if (m_frame != null) m_frame.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Draws the picture as a black silhouette (a hero not met yet).
	/// </summary>
	public bool SilhouetteMode
	{
		get { return m_silhouette; }
		set
		{
			m_silhouette = value;
			if (m_texture != null) m_texture.color = value ? Color.black : Color.white;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (m_rarity != null)
		{
			m_star_width = m_rarity.width;
		}
		UpdateMarker();
	}

	protected override void Update()
	{
		base.Update();
		// The picture may still be on its way from the asset bundle.
		if (m_texture != null && m_texture.mainTexture == null && !string.IsNullOrEmpty(m_tex_path))
		{
			m_texture.mainTexture = ResourceLoader.Load(m_tex_path) as Texture;
		}
	}

	/// <summary>
	/// Shows one of the player's heroes; new_visible false keeps the NEW mark off.
	/// </summary>
	public void SetHero(SvUserHeroData user_hero, bool awoken, bool new_visible = true)
	{
		m_user_data = user_hero;
		ShowHero(user_hero.hero_id, user_hero.level, user_hero.rarity, awoken, new_visible);
		if (m_lock != null) m_lock.gameObject.SetActive(user_hero.is_locked == (int)NetworkDefine.LOCK_STATUS.LOCK);
		if (m_leader != null) m_leader.SetActive(user_hero.is_leader == 1);
	}

	/// <summary>
	/// Shows a hero from master data at its initial rarity.
	/// </summary>
	public void SetHero(int hero_id, int level, bool awoken, bool new_visible = true)
	{
		m_user_data = null;
		SvHeroData sv = GetSvHeroData(hero_id);
		ShowHero(hero_id, level, (sv != null) ? sv.init_rarity : 0, awoken, new_visible);
		if (m_lock != null) m_lock.gameObject.SetActive(false);
		if (m_leader != null) m_leader.SetActive(false);
	}

	/// <summary>
	/// Shows a friend's leader hero.
	/// </summary>
	public void SetFriendHero(SvFriendProfileData friend, bool new_visible = true)
	{
		SvUserHeroData hero = new SvUserHeroData();
		hero.hero_id			= friend.hero_id;
		hero.rarity				= friend.hero_rarity;
		hero.level				= friend.hero_level;
		hero.awakening_type		= friend.hero_awakening;
		hero.hp					= friend.hero_hp;
		hero.atk				= friend.hero_atk;
		hero.cannon_skill		= friend.hero_cannon_skill;
		hero.cannon_interval	= friend.hero_cannon_interval;
		SetHero(hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)friend.hero_awakening), new_visible);
	}

	public void SetActiveHeroFrame(bool active)
	{
		if (m_hero_frame != null)
		{
			m_hero_frame.SetActive(active);
		}
	}

	/// <summary>
	/// Marks the icon by the compose rules of the situation (see HeroIconExtend_UnableSelect).
	/// </summary>
	public void Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation situation)
	{
		Extend<HeroIconExtend_UnableSelect>().SetSituation(this, situation);
	}

	/// <summary>
	/// Releases the picture and removes the icon.
	/// </summary>
	public void Dispose()
	{
		if (!string.IsNullOrEmpty(m_tex_path))
		{
			AssetBundleManager.UnloadFile(m_tex_path);
			m_tex_path = null;
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	private void ShowHero(int hero_id, int level, int rarity, bool awoken, bool new_visible)
	{
		m_sv_data = GetSvHeroData(hero_id);

		if (m_level != null)
		{
			m_level.text = string.Format(Localization.Get("COMMON_ICON_LEVEL"), level);
			m_level.gameObject.SetActive(m_level_visible);
		}
		if (m_frame != null)
		{
			m_frame.spriteName = HeroUtil.GetHeroIconFrameName(hero_id, awoken);
		}
		if (m_type_icon != null)
		{
			m_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, awoken);
		}
		if (m_rarity != null)
		{
			m_rarity.gameObject.SetActive(rarity > 0);
			if (rarity > 0)
			{
				m_rarity.width = m_star_width * rarity;
			}
		}
		if (m_new != null)
		{
			m_new.SetActive(new_visible && HeroUtil.IsNew(hero_id));
		}
		SetTexture(hero_id, awoken);
	}

	private void SetTexture(int hero_id, bool awoken)
	{
		string path = null;
		ClHeroData cl_data = DataTableManager.GetData<ClHeroData>(hero_id);
		if (cl_data != null)
		{
			HeroAwakeningTypeDef type = awoken ? HeroAwakeningTypeDef.Awakening : HeroAwakeningTypeDef.Normal;
			path = HeroUtil.GetTexturePath(cl_data.character_id, CharacterData.CHARA_TEX_SIZE.S_SIZE, type);
		}
		if (path == m_tex_path)
		{
			return;
		}
		m_tex_path = path;
		if (m_texture == null)
		{
			return;
		}
		m_texture.mainTexture = null;
		if (!string.IsNullOrEmpty(path))
		{
			AssetBundleManager.LoadFile(path, true);
			m_texture.mainTexture = ResourceLoader.Load(path) as Texture;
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

	private static SvHeroData GetSvHeroData(int hero_id)
	{
		Dictionary<int, SvHeroData> list = BaseDataManager.GetBaseData().heroList;
		SvHeroData data;
		list.TryGetValue(hero_id, out data);
		return data;
	}
}
