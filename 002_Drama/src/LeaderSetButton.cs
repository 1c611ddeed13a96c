using UnityEngine;

/// <summary>
/// The header's leader button: opens the hero list, and the hero picked there becomes the
/// player's leader once the server agrees; mCompSetLeaderDelegate then lets the header redraw.
/// </summary>
public class LeaderSetButton : MonoBehaviour
{
	public System.Action mCompSetLeaderDelegate;

	private SelectTabMenu m_select_tab_menu;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += OnClick;
	}

	private void OnClick(GameObject go)
	{
		if (m_select_tab_menu != null)
		{
			return;
		}
		SeManager.PlaySelect();

		m_select_tab_menu = SelectTabMenu.CreateTabMenu(gameObject, PANEL_TYPE.UI_DIALOG);
		System.Action<SelectTabItemPart> select_item = (item) =>
		{
			// The hero list's items carry the user hero id.
			SetLeader(item.m_tab_item_data.personal_id);
			CloseMenu();
		};
		System.Action<GameObject> close = (obj) =>
		{
			m_select_tab_menu = null;
		};
		m_select_tab_menu.SetCrewSettingHeroList(GetLeaderID(), select_item, null, close, null);
	}

	private void CloseMenu()
	{
		if (m_select_tab_menu != null)
		{
			m_select_tab_menu.CloseAndDestroy();
			m_select_tab_menu = null;
		}
	}

	private static long GetLeaderID()
	{
		foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
		{
			if (hero.is_leader == 1)
			{
				return hero.user_hero_id;
			}
		}
		return 0;
	}

	private void SetLeader(long user_hero_id)
	{
		if (user_hero_id == GetLeaderID())
		{
			return;
		}
		ConnectBase connect = new ConnectBase();
		connect.Request(GameSetLeaderRequest.Create(user_hero_id), (success, response) =>
		{
			if (!success)
			{
				return;
			}
			foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
			{
				hero.is_leader = (hero.user_hero_id == user_hero_id) ? 1 : 0;
			}
			if (mCompSetLeaderDelegate != null)
			{
				mCompSetLeaderDelegate();
			}
		});
	}
}
