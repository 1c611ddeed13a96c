using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hero buttons of the battle UI, one per hero of the player's ships (copies of the template
/// m_hero_button under m_grid), and the all-attack button. A hero button sends that ship's heroes
/// into the fight; once a hero's skill is charged its button aims the skill. All-attack sends
/// every hero and starts the battle clock.
/// </summary>
public class UIShipSelector : BtlUIComponent
{
	public UIGrid m_grid;
	public UIBtlHeroShipButton m_hero_button;	// template, hidden
	public UIButton m_all_attack_btn;

	public UIBtlHeroShipButton[] heroShipButtons = new UIBtlHeroShipButton[0];

	private bool m_all_attacked;

	public override void Init()
	{
		m_all_attacked = false;
		UISelectButton.eventSelectionChanged -= OnSelectionChanged;
		UISelectButton.eventSelectionChanged += OnSelectionChanged;
		if (m_all_attack_btn != null)
		{
			m_all_attack_btn.gameObject.SetActive(true);
			UIEventListener.Get(m_all_attack_btn.gameObject).onClick = OnClickAllAttackButton;
		}
		CreateButtons();
	}

	private void OnDestroy()
	{
		UISelectButton.eventSelectionChanged -= OnSelectionChanged;
	}

	private void CreateButtons()
	{
		foreach (UIBtlHeroShipButton old in heroShipButtons)
		{
			if (old != null && old != m_hero_button) { Destroy(old.gameObject); }
		}
		List<UIBtlHeroShipButton> list = new List<UIBtlHeroShipButton>();
		BtlMain btl_main = BtlMain.GetBtlMain();
		BtlPlayer player = btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
		if (m_hero_button != null)
		{
			m_hero_button.gameObject.SetActive(false);
			Transform parent = (m_grid != null) ? m_grid.transform : m_hero_button.transform.parent;
			foreach (CharaHero hero in player.m_hero)
			{
				if (hero == null) { continue; }
				GameObject obj = Instantiate(m_hero_button.gameObject) as GameObject;
				obj.name = string.Format("hero_button_{0}_{1}", hero.m_my_ship_idx, hero.m_team_idx);
				obj.transform.parent = parent;
				obj.transform.localScale = m_hero_button.transform.localScale;
				obj.SetActive(true);
				UIBtlHeroShipButton btn = obj.GetComponent<UIBtlHeroShipButton>();
				Ship ship = hero.GetMyShip();
				bool friend_hero = BtlFunc.IsFriendHero(hero.m_pl_idx, hero.m_my_ship_idx, hero.m_team_idx);
				FRIEND_NAME_TYPE name_type = BtlFunc.GetFriendNameType(player.m_start_data.helper_data, friend_hero);
				btn.Load((ship != null) ? ship.m_ship_id : 0, hero.m_hero_id, hero.m_awaken, name_type);
				btn.SetInfo(hero.m_my_ship_idx, hero.m_team_idx);
				btn.m_hero = hero;
				btn.SetIconActive(true);
				btn.OnClickEvent += OnClickHeroButton;
				list.Add(btn);
			}
			if (m_grid != null) { m_grid.repositionNow = true; }
		}
		heroShipButtons = list.ToArray();
	}

	public override void Exec()
	{
		foreach (UIBtlHeroShipButton btn in heroShipButtons)
		{
			if (btn != null) { btn.Exec(); }
		}
	}

	private UIBtlHeroShipButton Find(int ship_idx, int hero_idx)
	{
		foreach (UIBtlHeroShipButton btn in heroShipButtons)
		{
			if (btn != null && btn.m_ship_idx == ship_idx && btn.m_hero_idx == hero_idx) { return btn; }
		}
		return null;
	}

	/// <summary>
	/// Turns a hero's button into its skill button (flag) or back.
	/// </summary>
	public void SetSkillButton(int ship_idx, int hero_idx, bool flag)
	{
		UIBtlHeroShipButton btn = Find(ship_idx, hero_idx);
		if (btn != null)
		{
			btn.SetSkillMode(flag);
			btn.SetSkill(flag);
		}
	}

	public void SetSkillButtonEff(int ship_idx, int hero_idx, bool flag)
	{
		UIBtlHeroShipButton btn = Find(ship_idx, hero_idx);
		if (btn != null) { btn.SetSkillEff(flag); }
	}

	public bool IsSkillButtonActive(int ship_idx, int hero_idx)
	{
		UIBtlHeroShipButton btn = Find(ship_idx, hero_idx);
		return btn != null && btn.IsSkillEffActive();
	}

	public void SetHeroDead(int ship_idx, int hero_idx)
	{
		UIBtlHeroShipButton btn = Find(ship_idx, hero_idx);
		if (btn != null)
		{
			btn.SetSkillMode(false);
			btn.SetHeroDead();
			btn.SetIconActive(false);
		}
	}

	public void SetShipDead(int ship_idx)
	{
		foreach (UIBtlHeroShipButton btn in heroShipButtons)
		{
			if (btn != null && btn.m_ship_idx == ship_idx && btn.m_hero != null && !btn.m_hero.IsLive())
			{
				SetHeroDead(btn.m_ship_idx, btn.m_hero_idx);
			}
		}
	}

	private void OnClickAllAttackButton(GameObject go)
	{
		if (m_all_attacked)
		{
			return;
		}
		BtlUI.Instance.touchOperator.SetAllAttack();
	}

	/// <summary>
	/// Every hero of the player goes into the fight and the battle clock starts.
	/// </summary>
	public void OnClickAllAttack()
	{
		m_all_attacked = true;
		BtlMain btl_main = BtlMain.GetBtlMain();
		BtlPlayer player = btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
		player.ReleaseAIStop();
		foreach (Ship ship in player.m_ship)
		{
			if (ship != null && ship.IsLive()) { ship.SetBoardingAIStopOff(); }
		}
		btl_main.StartTimer();
		if (m_all_attack_btn != null)
		{
			m_all_attack_btn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A hero button outside skill mode: that ship's heroes go into the fight.
	/// </summary>
	private void OnClickHeroButton(int ship_idx)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		foreach (UIBtlHeroShipButton btn in heroShipButtons)
		{
			if (btn != null && btn.m_ship_idx == ship_idx && btn.m_hero != null && btn.m_hero.IsLive())
			{
				btn.m_hero.SetAIStop(false);
			}
		}
		btl_main.StartTimer();
	}

	/// <summary>
	/// A hero button in skill mode: its hero aims its skill (the time stops); a second tap, or the
	/// skill play button, fires it.
	/// </summary>
	private void OnSelectionChanged(UISelectButton button)
	{
		UIBtlHeroShipButton btn = button as UIBtlHeroShipButton;
		if (btn == null || !btn.m_is_skill_mode || btn.m_hero == null)
		{
			return;
		}
		if (System.Array.IndexOf(heroShipButtons, btn) < 0)
		{
			return;
		}
		BtlUI.Instance.touchOperator.TapChara(btn.m_hero, false);
	}
}
