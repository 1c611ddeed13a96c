using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hero skills of the player side. Tapping a ready hero stops the battle time (BtlMain.SetStop)
/// and shows the skill's range on the chosen target; a second tap fires it
/// (TapCharaSkillRequest), which lets the time run again. While a skill plays, the objects and
/// effects it registers keep running (IsNoTimeStopObject) and the rest of the field waits for it
/// to end.
/// </summary>
public class SkillManager : MonoBehaviour
{
	private const float SKILL_PLAY_TIME_MAX = 5.0f;	// seconds a skill may keep the field waiting

	public bool m_skill_stop;					// the time is stopped for aiming
	public CharaHero m_stop_skill_hero;			// hero aiming its skill

	private List<CharaHero> m_play_hero = new List<CharaHero>();
	private float m_play_timer;
	private bool m_no_time_stop_hit;
	private Dictionary<BtlObject, NO_TIME_STOP_TYPE> m_no_stop_object = new Dictionary<BtlObject, NO_TIME_STOP_TYPE>();
	private List<ParticleSystem> m_skill_particle = new List<ParticleSystem>();
	private List<Animation> m_skill_animation = new List<Animation>();
	private List<GameObject> m_skill_camera_object = new List<GameObject>();

	public void Load()
	{
	}

	public void Init()
	{
		m_skill_stop = false;
		m_stop_skill_hero = null;
		m_play_hero.Clear();
		m_play_timer = 0f;
		m_no_time_stop_hit = false;
		ClearNoTimeStop();
	}

	/// <summary>
	/// Counts a playing skill down; when it ends the field runs on.
	/// </summary>
	public void Exec()
	{
		if (m_play_hero.Count == 0)
		{
			return;
		}
		m_play_timer -= BtlFunc.GetFrameTimeConst();
		for (int i = m_play_hero.Count - 1; i >= 0; --i)
		{
			CharaHero hero = m_play_hero[i];
			bool end = hero == null || !hero.IsLive() || !IsSkillMotion(hero) || m_play_timer <= 0f;
			if (end)
			{
				m_play_hero.RemoveAt(i);
			}
		}
		if (m_play_hero.Count == 0)
		{
			EndPlay();
		}
	}

	private static bool IsSkillMotion(CharaHero hero)
	{
		return hero.m_motion_data != null && hero.m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL;
	}

	private void EndPlay()
	{
		m_play_timer = 0f;
		m_no_time_stop_hit = false;
		ClearNoTimeStop();
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main != null && btl_main.m_btl_camera != null)
		{
			btl_main.m_btl_camera.EndSkill();
		}
	}

	private void ClearNoTimeStop()
	{
		m_no_stop_object.Clear();
		m_skill_particle.Clear();
		m_skill_animation.Clear();
		m_skill_camera_object.Clear();
	}

	//==========================================================================
	// aiming (time stop)

	public bool IsSkillStopMode()
	{
		return m_skill_stop;
	}

	public bool IsSkillPlaying()
	{
		return m_play_hero.Count > 0;
	}

	/// <summary>
	/// Whether hero can start aiming its skill: alive, charged and free to act.
	/// </summary>
	public bool IsStopAndForcus(CharaHero hero)
	{
		if (hero == null || !hero.IsLive() || hero.m_skill_controller == null)
		{
			return false;
		}
		return hero.m_skill_controller.IsSkillReady() && hero.IsSkillConditionOK();
	}

	/// <summary>
	/// Stops the time and shows hero's skill range on its target.
	/// </summary>
	public void StopAndForcus(CharaHero hero)
	{
		if (!IsStopAndForcus(hero))
		{
			return;
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		m_stop_skill_hero = hero;
		if (!m_skill_stop)
		{
			m_skill_stop = true;
			btl_main.SetStop();
		}
		hero.SkillAttackRange(false);
		btl_main.m_btl_camera.ReadySkill(hero.GetSkillReadyCameraPos());
		btl_main.m_sprite_manager.SetSkillCursorForcus(hero.m_skill_controller.m_skill_cursor_idx);
	}

	public bool CheckStopSkillCharacter(CharaHero hero)
	{
		return m_skill_stop && hero != null && hero == m_stop_skill_hero;
	}

	/// <summary>
	/// Whether the aiming hero's skill has what it needs: a target when the skill needs one.
	/// </summary>
	public bool CheckSkillTargetOK()
	{
		CharaHero hero = m_stop_skill_hero;
		if (hero == null)
		{
			return false;
		}
		ClHeroSkillData skill = hero.m_skill_controller.GetActiveSkill();
		if (skill == null)
		{
			return false;
		}
		if (skill.need_target != 1)
		{
			return true;
		}
		if (skill.ship_skill_attack_idx != -1)
		{
			Ship ship = hero.GetMyShip();
			ShipObjectWeaponSkill weapon = (ship != null) ? ship.GetShipObjectWeaponSkill(skill.ship_skill_attack_idx) : null;
			return weapon != null && weapon.m_attack_target != null;
		}
		return hero.m_tgt_object_skill != null;
	}

	/// <summary>
	/// Whether the aiming skill can be turned by dragging.
	/// </summary>
	public bool IsRotSkillOK()
	{
		if (m_stop_skill_hero == null)
		{
			return false;
		}
		CharaSkillController ctrl = m_stop_skill_hero.m_skill_controller;
		return CharaSkillController.IsRotSkillOK(ctrl.GetActiveSkill(), ctrl.GetActiveSkillAttackData());
	}

	/// <summary>
	/// Turns the aiming hero toward a dragged point and redraws its range.
	/// </summary>
	public void SetSkillRotY(Vector3 target)
	{
		CharaHero hero = m_stop_skill_hero;
		if (hero == null)
		{
			return;
		}
		hero.SetRotY(BtlFunc.CalcTargetAngleXZ(target, hero.GetPosition()));
		hero.SkillAttackRange(true);
	}

	/// <summary>
	/// Clears the shown range and marks of the aiming skill.
	/// </summary>
	public void ClearCharaSkillInfo()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		SkillAttackRangePool.HideAll();
		btl_main.m_sprite_manager.ResetSkillTargetMark();
		btl_main.m_sprite_manager.ResetSkillCursorForcus();
	}

	/// <summary>
	/// The aiming hero gives way to another one.
	/// </summary>
	public void RemoveSkillPlayer(CharaHero hero)
	{
		if (m_stop_skill_hero == hero)
		{
			m_stop_skill_hero = null;
		}
	}

	/// <summary>
	/// Ends the aiming of hero and gives the camera back.
	/// </summary>
	public void EndSkill(CharaHero hero)
	{
		ClearCharaSkillInfo();
		BtlMain.GetBtlMain().m_btl_camera.EndSkill();
	}

	/// <summary>
	/// Leaves aiming without a skill: the time runs again.
	/// </summary>
	public void CancelSkill()
	{
		if (!m_skill_stop)
		{
			return;
		}
		m_skill_stop = false;
		m_stop_skill_hero = null;
		BtlMain.GetBtlMain().ResetStop();
	}

	/// <summary>
	/// Fires hero's skill: the request goes to the hero, and the time runs again.
	/// </summary>
	public void TapCharaSkillRequest(CharaHero hero)
	{
		if (hero == null || !hero.IsLive())
		{
			return;
		}
		hero.m_skill_controller.SetSkillReq();
		if (m_skill_stop)
		{
			m_skill_stop = false;
			m_stop_skill_hero = null;
			BtlMain.GetBtlMain().ResetStop();
		}
	}

	//==========================================================================
	// playing

	/// <summary>
	/// hero's skill starts playing: it and what it registers keep running.
	/// </summary>
	public void PlaySkill(CharaHero hero)
	{
		if (hero == null)
		{
			return;
		}
		if (!m_play_hero.Contains(hero))
		{
			m_play_hero.Add(hero);
		}
		m_play_timer = SKILL_PLAY_TIME_MAX;
		AddNoStopTimeObject(hero, NO_TIME_STOP_TYPE.ALL);
		hero.SetSkillCameraObject();
	}

	public void AddNoStopTimeObject(BtlObject obj, NO_TIME_STOP_TYPE type)
	{
		if (obj != null)
		{
			m_no_stop_object[obj] = type;
		}
	}

	/// <summary>
	/// Whether obj keeps running while a skill plays.
	/// </summary>
	public bool IsNoTimeStopObject(BtlObject obj)
	{
		if (obj == null || m_play_hero.Count == 0)
		{
			return false;
		}
		NO_TIME_STOP_TYPE type;
		return m_no_stop_object.TryGetValue(obj, out type) && type != NO_TIME_STOP_TYPE.NONE;
	}

	public void AddSkillParticle(ParticleSystem[] ps)
	{
		if (ps != null) { m_skill_particle.AddRange(ps); }
	}

	public void AddSkillAnimation(Animation[] anim)
	{
		if (anim != null) { m_skill_animation.AddRange(anim); }
	}

	public void AddSkillCameraObject(GameObject obj)
	{
		if (obj != null && !m_skill_camera_object.Contains(obj)) { m_skill_camera_object.Add(obj); }
	}

	/// <summary>
	/// A hit of the playing skill landed.
	/// </summary>
	public void SetNoTimeStopHit()
	{
		m_no_time_stop_hit = true;
	}

	public bool IsNoTimeStopHit()
	{
		return m_no_time_stop_hit;
	}
}
