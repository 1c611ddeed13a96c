/*
 * Turns a hero-ship icon into a selectable battle button that shows the hero's HP, pinch state and
 * skill reload, and reports skill taps. Load finds the UIHeroShipIcon on the same GameObject and
 * must run first, because every other method uses m_icon. Exec runs each frame: it updates the HP
 * and reload gauges, then moves the skill state from RELOAD to STAY once the reload animation
 * ends. SetSkill, SetSkillEff and SetHeroDead set m_skill_state and m_skill_condition_ok, and
 * OnClick reads these before raising OnClickEvent. m_hero is assigned from outside; the Exec
 * helpers return early while it is null, but OnClick reads it directly.
 */
using System;
using UnityEngine;

public class UIBtlHeroShipButton : UISelectButton
{
	public UIHeroShipIcon	m_icon;
	public int				m_ship_idx;
	public int				m_hero_idx;

	public bool				m_is_skill_mode;
	public CharaHero		m_hero;
	public SKILL_BTN_STATE	m_skill_state;
	public bool				m_skill_condition_ok;
	public bool				m_tutorial_lock;
	const string DAMAGE_ANIM_NAME = "BattleHeroIconDamage";
	const string RELOAD_ANIM_NAME = "BattleHeroIconReload";
	const string STAY_ANIM_NAME = "BattleHeroIconStay";
	/// <summary>
	/// Fraction of max HP below which the pinch effect is shown. For example, 15 of 100 HP gives
	/// 0.15, which is below 0.2, so the effect turns on.
	/// </summary>
	const float PINCH_HP_RATE = 0.2f;

	//--------------------------------------------------------
	//	イベント
	//--------------------------------------------------------

	public event Action<int> OnClickEvent;

	//--------------------------------------------------------

	public void Load(int ship_id, int hero_id, bool hero_awaken, FRIEND_NAME_TYPE friend_name_type)
	{
		m_icon = this.gameObject.GetComponent<UIHeroShipIcon>();
		m_icon.Load(ship_id, hero_id, hero_awaken, friend_name_type);
		m_skill_state = SKILL_BTN_STATE.NONE;
	}

	public void Exec()
	{
		ExecHPSlider();
		ExecSkillAmount();

		// The state changes only after the current clip has stopped, so the full reload animation
		// plays before the stay loop starts.
		if(!m_icon.m_hero_anim.isPlaying)
		{
			if(m_skill_state == SKILL_BTN_STATE.RELOAD)
			{
				m_icon.m_hero_anim.Play(STAY_ANIM_NAME);
				m_skill_state = SKILL_BTN_STATE.STAY;
			}
		}
	}

	public void SetIconActive(bool flag)
	{
		m_icon.SetIconActive(flag);
		IsActive = flag;
		if(!flag) IsSelected = false;
	}

	public void SetInfo(int ship_idx, int hero_idx)
	{
		m_ship_idx = ship_idx;
		m_hero_idx = hero_idx;
	}

	protected override void OnClick()
	{
		// This message is added before the active, condition and tutorial checks, so it still
		// appears when the click is then ignored.
		if(m_hero.m_skill_controller.m_active_not_use)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_SHIP_OBJ"));
		}
		if(!IsActive)
		{
			return;
		}
		if(!m_skill_condition_ok)
		{
			return;
		}
		if(m_tutorial_lock)
		{
			return;
		}
		// Both branches call OnClickNoToggle. Only outside skill mode is OnClickEvent raised, and
		// it passes the ship index, not the hero index.
		if(m_is_skill_mode)
		{
			OnClickNoToggle();
		}
		else
		{
			//スキル待機に入る
			OnClickNoToggle();
			if(OnClickEvent != null) OnClickEvent(m_ship_idx);
		}
	}

	public void SetSkillMode(bool flag)
	{
		m_is_skill_mode = flag;
	}

	public bool IsSkillEffActive()
	{
		return m_icon.m_skill_eff.gameObject.activeSelf;
	}

	// skillキャラを選択中かどうか
	public void SetSkillEff(bool flag)
	{
		m_icon.SetSkillEff(flag);
		m_skill_condition_ok = flag;
		if(m_icon.m_hero_anim != null)
		{
			if(flag)
			{
				m_icon.m_hero_anim.Play(STAY_ANIM_NAME);
				m_icon.m_hero_anim[STAY_ANIM_NAME].time = 0.0f;
			}
			else
			{
				m_icon.m_btn_widget.transform.localScale = Vector3.one;
			}
		}
	}

	public void SetSkill(bool flag)
	{
		SetIconActive(flag);
		//エフェクトと条件を別にした
		if(flag)
		{
			// Enabling starts from an empty reload gauge. The state and condition are set only
			// when the icon has a hero animation, so without one the button stays in NONE.
			m_icon.SetReloadAmount(0.0f);
			m_icon.SetReload(false);
			if(m_icon.m_hero_anim != null)
			{
				m_icon.m_hero_anim.Play(RELOAD_ANIM_NAME);
				m_icon.m_hero_anim[RELOAD_ANIM_NAME].time = 0.0f;
				m_skill_state = SKILL_BTN_STATE.RELOAD;
				m_icon.SetSkillEff(true);
				m_skill_condition_ok = true;
			}
		}
		else
		{
			m_icon.m_btn_widget.transform.localScale = Vector3.one;
			m_skill_state = SKILL_BTN_STATE.NONE;
			m_icon.SetSkillEff(false);
			m_skill_condition_ok = false;
		}
	}

	private void ExecSkillAmount()
	{
		if(m_hero == null) return;
		if(!m_is_skill_mode)
		{
			//スキルモードじゃない時のスキルアイコンの色
			m_icon.SetSkillSlider(0.0f);
			return;
		}
		// Once skill mode is on, the gauges are left unchanged while the hero is dead or not
		// reloading.
		if(!m_hero.IsLive()) return;
		if(!m_hero.m_skill_controller.IsSkillReloading()) return;

		float reload_amount = m_hero.m_skill_controller.GetReloadAmount();
		m_icon.SetReloadAmount(reload_amount);
		m_icon.SetSkillSlider(reload_amount);
		// When the first-wait flag is set, the icon's reload amount is cleared right after being
		// set, but the skill slider keeps the real value.
		if(m_hero.m_skill_controller.m_first_wait_draw_off)
		{
			m_icon.SetReloadAmount(0.0f);
		}

		if(reload_amount > 0.0f)
		{
			m_icon.SetReload(true);
		}
		else
		{
			m_icon.SetReload(false);
		}
	}

	public void SetHeroDead()
	{
		m_skill_state = SKILL_BTN_STATE.NONE;
		m_skill_condition_ok = false;
		m_icon.SetHeroDead();
		m_icon.SetPinchEffect(false);
	}

	public void ExecHPSlider()
	{
		if(m_hero == null) return;
		float hp_rate = (float)(m_hero.GetHP() / m_hero.GetMaxHP());
		m_icon.SetHPSlider(hp_rate);
		// The pinch effect is refreshed only while the hero is alive; after death it keeps the off
		// state that SetHeroDead gave it.
		if(m_hero.IsLive())
		{
			bool flag = hp_rate < PINCH_HP_RATE;
			m_icon.SetPinchEffect(flag);
		}
	}
}
