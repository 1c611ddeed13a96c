using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inn's hero list: a full-screen window showing the player's heroes one at a time in the
/// hero detail, the leader first; the detail's arrows step through the others and wrap round.
/// Made once by the island's UI and opened from the inn.
/// </summary>
public class HeroListWindow : FullWindowBase
{
	const string PATH = "Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_info_new.prefab";

	// Where the hero detail is put.
	[SerializeField] private Transform m_info_root;

	private HeroInfoContent	m_hero_info;
	private List<long>		m_user_hero_ids = new List<long>();

	public HeroInfoContent HeroInfo
	{
		get { return m_hero_info; }
	}

	public static HeroListWindow Create()
	{
		return (HeroListWindow)CreateContentAndFullWindow(PATH, PANEL_TYPE.UI_DIALOG);
	}

	public void OpenWindow()
	{
		SetActiveFullWindow(true);
		SetDelegate();
		Open();

		m_user_hero_ids = GetHeroOrder();
		if (m_user_hero_ids.Count == 0)
		{
			return;
		}
		if (m_hero_info == null)
		{
			m_hero_info = HeroInfoContent.Create(m_info_root);
			m_hero_info.Setup(m_user_hero_ids[0], true, true, true, null);
			m_hero_info.SetArrowButton(OnClickHeroInfoArrow);
			m_hero_info.mSellCompleteDelegate = OnSellComplete;
		}
		else
		{
			m_hero_info.Reset(m_user_hero_ids[0], true);
		}
	}

	// The leader first, then the others in the order they were got.
	private List<long> GetHeroOrder()
	{
		List<SvUserHeroData> heroes = new List<SvUserHeroData>(UserDataManager.Heroes.Values);
		heroes.Sort((a, b) =>
		{
			if (a.is_leader != b.is_leader)
			{
				return b.is_leader.CompareTo(a.is_leader);
			}
			return a.user_hero_id.CompareTo(b.user_hero_id);
		});
		return heroes.ConvertAll(h => h.user_hero_id);
	}

	// The lock of the hero shown reaches the server before the list closes.
	protected override void OnFullWindowCloseButton(GameObject go)
	{
		if (m_hero_info == null)
		{
			base.OnFullWindowCloseButton(go);
			return;
		}
		m_hero_info.FavoriteHerorequest(() => base.OnFullWindowCloseButton(go));
	}

	// A hero sold leaves the list; the one after it is shown.
	private void OnSellComplete()
	{
		int i = m_user_hero_ids.IndexOf(m_hero_info.SelectedUserHeroID);
		m_user_hero_ids = GetHeroOrder();
		m_hero_info.Reset(m_user_hero_ids[i % m_user_hero_ids.Count], false);
	}

	private void OnClickHeroInfoArrow(bool right)
	{
		int i = m_user_hero_ids.IndexOf(m_hero_info.SelectedUserHeroID);
		i += right ? 1 : -1;
		if (i >= m_user_hero_ids.Count)
		{
			i = 0;
		}
		if (i < 0)
		{
			i = m_user_hero_ids.Count - 1;
		}
		m_hero_info.Reset(m_user_hero_ids[i], true);
	}
}
