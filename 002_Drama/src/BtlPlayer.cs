using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of a battle: its ships (through its ShipManager), the characters they carry and the
/// start data it came from. BtlMain creates one per player index and drives them every frame.
/// </summary>
public class BtlPlayer
{
	public int m_index;						// player index (0 the player, 1 the enemy)
	public AD_TYPE m_ad;					// attack or defence role
	public BtlStartPlayerData m_start_data;
	public ShipManager m_ship_manager;
	public Ship[] m_ship = new Ship[0];
	public BtlLineManager m_line_manager;
	public int m_mother_ship_index;
	public CharaBase[] m_soldier = new CharaBase[0];
	public CharaHero[] m_hero = new CharaHero[0];
	public bool m_ai_stop;					// every character of the side stops (the battle is over)
	public bool m_auto;						// heroes fire their skills on their own

	public int m_soldier_count
	{
		get { return m_soldier.Length; }
	}

	public BtlPlayer(int idx)
	{
		m_index = idx;
	}

	//==========================================================================
	// load / init

	/// <summary>
	/// Builds its ships and their characters from the start data.
	/// </summary>
	public void Load(BtlStartPlayerData start_data)
	{
		m_start_data = start_data;
		BtlMain btl_main = BtlMain.GetBtlMain();
		m_ad = start_data.hero_ad_type;

		int sp_ship_count = BtlFunc.IsEnemy(m_index) ? btl_main.GetSPTreasureShipCount() : 0;
		BtlStartShipData[] ship_data = start_data.ship_data ?? new BtlStartShipData[0];
		m_ship_manager = new ShipManager(m_index, start_data.ship_atk);
		m_ship_manager.Load(ship_data, sp_ship_count);
		m_ship = m_ship_manager.Ships ?? new Ship[0];

		m_mother_ship_index = 0;
		for (int i = 0; i < m_ship.Length; ++i)
		{
			if (m_ship[i] != null && ShipUtil.IsMotherShip(m_ship[i].m_ship_id))
			{
				m_mother_ship_index = i;
				break;
			}
		}

		m_line_manager = new BtlLineManager(InitPos());
		m_line_manager.CreateSortieLine(m_ship);

		m_soldier = new CharaBase[0];
		m_ship_manager.SetChara();
		List<CharaHero> heroes = new List<CharaHero>();
		foreach (CharaBase c in m_soldier)
		{
			CharaHero hero = c as CharaHero;
			if (hero != null) { heroes.Add(hero); }
		}
		m_hero = heroes.ToArray();
	}

	public void Init()
	{
		m_ai_stop = false;
		m_ad = m_start_data.hero_ad_type;
		m_ship_manager.Init();
		foreach (CharaBase c in m_soldier)
		{
			c.Init();
		}
	}

	/// <summary>
	/// Starting point of its fleet.
	/// </summary>
	public Vector3 InitPos()
	{
		return (m_start_data != null) ? m_start_data.init_pos : Vector3.zero;
	}

	/// <summary>
	/// Heading of its fleet.
	/// </summary>
	public float InitDir()
	{
		return (m_start_data != null) ? m_start_data.init_dir : 0f;
	}

	/// <summary>
	/// Adds a character of a team at pos, riding ship ship_idx, and returns it.
	/// </summary>
	public CharaBase AddCharaJob(BtlUnitOneData data, int pl_idx, int ship_idx, int ride_pl_idx, int ride_ship_idx, int cell_idx,
								 Vector3 pos, Transform parent, float spawn_time, Team team, int team_idx, float remain_hp_rate, bool item_drop)
	{
		if (data == null)
		{
			return null;
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		int idx = m_soldier.Length;
		GameObject obj = new GameObject(string.Format("chara_{0}_{1}", pl_idx, idx));
		if (btl_main.m_btl_world != null)
		{
			obj.transform.parent = btl_main.m_btl_world.transform;
		}
		CharaHero hero = obj.AddComponent<CharaHero>();
		SvUserHeroData user_hero = (team != null && team.TeamObj != null) ? team.TeamObj.hero : null;
		hero.Load(this, btl_main.GetOppositeBtlPlayer(pl_idx), data.id, pl_idx, ship_idx, idx, team_idx, data.user_hero_id, user_hero);

		CharaBaseSetupData setup = new CharaBaseSetupData();
		setup.unit_data = data;
		setup.ship_idx = ship_idx;
		setup.ride_pl_idx = ride_pl_idx;
		setup.ride_ship_idx = ride_ship_idx;
		setup.cell_idx = cell_idx;
		setup.pos = pos;
		setup.parent = parent;
		setup.spawn_time = spawn_time;
		setup.team = team;
		setup.team_idx = team_idx;
		setup.remain_hp_rate = remain_hp_rate;
		setup.item_drop = item_drop;
		hero.Setup(setup);

		System.Array.Resize(ref m_soldier, idx + 1);
		m_soldier[idx] = hero;
		return hero;
	}

	public int GetTotalBtlObjectCount()
	{
		int count = m_soldier.Length;
		foreach (Ship ship in m_ship)
		{
			if (ship != null) { count += ship.GetShipObjectCount(); }
		}
		return count;
	}

	/// <summary>
	/// Adds its characters and ship facilities to a target search list.
	/// </summary>
	public void AddBtlObjects(List<BtlObject> list)
	{
		foreach (CharaBase c in m_soldier)
		{
			if (c != null) { list.Add(c); }
		}
		foreach (Ship ship in m_ship)
		{
			if (ship == null) { continue; }
			foreach (ShipObject obj in ship.GetShipObject())
			{
				if (obj != null) { list.Add(obj); }
			}
		}
	}

	//==========================================================================
	// set up after loading

	/// <summary>
	/// Applies the passive effects of its ship facilities and heroes.
	/// </summary>
	public void SetPassiveSkill()
	{
		m_ship_manager.SetPassiveEffect();
		foreach (CharaHero hero in m_hero)
		{
			if (hero != null && hero.m_skill_controller != null)
			{
				hero.m_skill_controller.SetPassiveSkillAll();
			}
		}
	}

	/// <summary>
	/// Battle values of its characters from their unit data and crews.
	/// </summary>
	public void SetHeroParam()
	{
		foreach (CharaBase c in m_soldier)
		{
			c.SetParam(c.m_unit_data, c.m_remain_hp_rate);
			CharaHero hero = c as CharaHero;
			if (hero != null)
			{
				hero.SetHeroParamAddCrewParam();
			}
		}
	}

	public void ApplyPassiveEffect_HP()
	{
		m_ship_manager.ApplyPassiveEffect_HP();
		foreach (CharaBase c in m_soldier)
		{
			c.ApplyPassiveEffect_HP();
		}
	}

	public void ApplyExpeditionData()
	{
		m_ship_manager.ApplyExpeditionData();
	}

	/// <summary>
	/// Characters whose own ship starts sunk are put into the sea.
	/// </summary>
	public void SetMyShipDeadCondition()
	{
		foreach (CharaBase c in m_soldier)
		{
			Ship ship = c.GetMyShip();
			if (ship != null && !ship.IsLive())
			{
				c.m_move_controller.CheckBoardingShipDead();
			}
		}
	}

	//==========================================================================
	// exec

	public void Exec()
	{
		m_ship_manager.Exec();
		for (int i = 0; i < m_soldier.Length; ++i)
		{
			m_soldier[i].Exec();
		}
	}

	public void LateExec()
	{
	}

	public void FixedExec()
	{
		m_ship_manager.FixedExec();
	}

	public void Reset()
	{
		foreach (Ship ship in m_ship)
		{
			if (ship != null) { ship.ResetData(); }
		}
	}

	//==========================================================================
	// battle steps

	public bool IsPlayingIntro()
	{
		foreach (Ship ship in m_ship)
		{
			if (ship != null && ship.IsPlayingIntro()) { return true; }
		}
		return false;
	}

	public void EndIntro()
	{
		foreach (Ship ship in m_ship)
		{
			if (ship != null) { ship.EndIntro(); }
		}
	}

	/// <summary>
	/// The battle starts: its ship AI runs.
	/// </summary>
	public void BattleStart()
	{
		m_ship_manager.SetAiStart();
	}

	/// <summary>
	/// Its ships advance (only the attacking side moves).
	/// </summary>
	public void AllAttack()
	{
		m_ship_manager.AllAttack();
	}

	/// <summary>
	/// The attacking side's start: its ships take taps and its enemies' crews stand ready on their
	/// decks.
	/// </summary>
	public void BattleStartMode()
	{
		foreach (Ship ship in m_ship)
		{
			if (ship != null && ship.IsLive() && ship.TapCollider != null)
			{
				ship.TapCollider.SetColliderEnabled(true);
			}
		}
	}

	/// <summary>
	/// Its heroes fire their skills on their own (flag) or wait for the player.
	/// </summary>
	public void SetAutoMode(bool flag)
	{
		m_auto = flag;
		foreach (CharaHero hero in m_hero)
		{
			if (hero != null) { hero.SetAutoMode(flag); }
		}
	}

	/// <summary>
	/// Releases every character's stop (a sortie of the whole side).
	/// </summary>
	public void ReleaseAIStop()
	{
		foreach (CharaBase c in m_soldier)
		{
			c.SetAIStop(false);
		}
	}

	/// <summary>
	/// A status change given to a whole side: a debuff to the giver's opponents, anything else to
	/// the giver's side.
	/// </summary>
	public void SetGlobalStatusChange(int status_change, BtlObject giver)
	{
		StatusChangeData data = DataTableManager.GetData<StatusChangeData>(status_change);
		if (data == null || giver == null)
		{
			return;
		}
		int tgt_pl_idx = (data.debuff == 1) ? BtlFunc.GetOppositePlIdx(giver.m_pl_idx) : giver.m_pl_idx;
		foreach (BtlObject obj in BtlTargetSearch.GetBtlObjectAllList())
		{
			if (obj != null && obj.m_pl_idx == tgt_pl_idx && obj.IsLive())
			{
				obj.SetStatusChange(status_change, giver);
			}
		}
	}

	public int CalcMaxHP()
	{
		return m_ship_manager.CalcMaxHP();
	}

	public int CalcHP()
	{
		return m_ship_manager.CalcHP();
	}

	/// <summary>
	/// Whether any of its characters still stands.
	/// </summary>
	public bool IsCharaLive()
	{
		foreach (CharaBase c in m_soldier)
		{
			if (c.IsLive()) { return true; }
		}
		return false;
	}
}
