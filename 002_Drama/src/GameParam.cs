using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rules and tallies of one battle: the frame count, the waits before the battle, the time limit,
/// the victory conditions and the win or loss, and what the result request reports (damage dealt,
/// ships and heroes defeated, items, plunder).
///
/// The player (index 0) wins when every victory condition holds: by default the enemy mother ship
/// sinks (or, without one, every enemy ship that counts); a condition may instead ask for all enemy
/// heroes, one enemy ship, hero or facility. The player loses when its mother ship sinks, when it
/// gives up, or when the time limit runs out first.
/// </summary>
public class GameParam
{
	public const float WAIT_TIME = 5.0f;			// PvP: seconds to pick the enemy
	public const float BATTLE_WAIT_TIME = 3.0f;		// seconds from the start button to the battle

	/// <summary>
	/// One ship or hero defeated, for the result request.
	/// </summary>
	public struct DefeatData
	{
		public int id;
		public int level;
	}

	// flow
	public bool m_is_end;					// the battle is decided
	public bool m_is_win;					// the player won
	public bool m_is_time_up;
	public bool m_is_give_up;				// the player gave up
	public bool m_give_up_enemy;			// the enemy withdrew
	public bool m_is_wait_timer_start;		// PvP enemy pick countdown runs
	public bool m_is_wait_end;
	public bool m_is_battle_wait_timer_start;	// countdown after the start button runs
	public bool m_is_battle_wait_end;
	public bool m_is_timer_start;			// the battle clock runs
	public bool m_timer_infinity;			// no time limit

	// time
	public float m_time_limit;				// seconds
	public float m_time_remain;
	public float m_wait_timer;
	public float m_battle_wait_timer;
	private int m_frame;

	// tallies
	public BATTLE_ID m_battle_id;
	public int m_continue;
	public int[] m_damage = new int[BtlDef.PLAYER_MAX];		// HP lost by each side's ships
	public int[] m_attack_damage = new int[BtlDef.PLAYER_MAX];	// damage dealt by each side
	public bool[] m_mast_destroy = new bool[BtlDef.PLAYER_MAX];	// each side's mother ship sank
	public List<DefeatData> m_defeat_ship = new List<DefeatData>();
	public List<DefeatData> m_defeat_hero = new List<DefeatData>();
	public int m_item_count;
	public int m_sp_item_count;
	public int m_plunder_gold;
	public int m_plunder_food;
	public SvVictoryCondition[] m_victory_conditions = new SvVictoryCondition[0];

	public void Init()
	{
		m_is_end = false;
		m_is_win = false;
		m_is_time_up = false;
		m_is_give_up = false;
		m_give_up_enemy = false;
		m_is_wait_timer_start = false;
		m_is_wait_end = false;
		m_is_battle_wait_timer_start = false;
		m_is_battle_wait_end = false;
		m_is_timer_start = false;
		m_timer_infinity = true;
		m_time_limit = 0f;
		m_time_remain = 0f;
		m_wait_timer = WAIT_TIME;
		m_battle_wait_timer = BATTLE_WAIT_TIME;
		m_frame = 0;
		for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
		{
			m_damage[i] = 0;
			m_attack_damage[i] = 0;
			m_mast_destroy[i] = false;
		}
		m_defeat_ship.Clear();
		m_defeat_hero.Clear();
		m_item_count = 0;
		m_sp_item_count = 0;
		m_plunder_gold = 0;
		m_plunder_food = 0;
		m_victory_conditions = new SvVictoryCondition[0];
	}

	/// <summary>
	/// Takes the battle's rules: its kind, time limit in seconds (0 or less = none) and the
	/// quest's victory conditions.
	/// </summary>
	public void Set(BATTLE_ID battle_id, int time_limit, BtlStartPlayerData atk_player_data, int continue_data)
	{
		m_battle_id = battle_id;
		m_continue = continue_data;
		m_time_limit = time_limit;
		m_timer_infinity = time_limit <= 0;
		m_time_remain = m_time_limit;
		BtlStartData start_data = BtlMain.GetBtlMain().m_start_data;
		if (start_data.quest_battle_response != null && start_data.quest_battle_response.victory_conditions != null)
		{
			m_victory_conditions = start_data.quest_battle_response.victory_conditions;
		}
	}

	/// <summary>
	/// Frames counted since the battle began (replay commands are stamped with it).
	/// </summary>
	public int GetFrame()
	{
		return m_frame;
	}

	/// <summary>
	/// One frame: the countdowns, the clock and the end check.
	/// </summary>
	public void Exec()
	{
		float dt = BtlFunc.GetFrameTime(false);
		if (dt > 0f)
		{
			++m_frame;
		}
		if (m_is_wait_timer_start && !m_is_wait_end)
		{
			m_wait_timer -= dt;
			if (m_wait_timer <= 0f) { m_is_wait_end = true; }
		}
		if (m_is_battle_wait_timer_start && !m_is_battle_wait_end)
		{
			m_battle_wait_timer -= dt;
			if (m_battle_wait_timer <= 0f) { m_is_battle_wait_end = true; }
		}
		if (m_is_end)
		{
			return;
		}

		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main.m_mode != BATTLE_MODE.BATTLE)
		{
			return;
		}
		if (IsLose())
		{
			SetEnd(false);
			return;
		}
		if (IsConditionClear())
		{
			SetEnd(true);
			return;
		}
		if (m_is_timer_start && !m_timer_infinity)
		{
			m_time_remain -= dt;
			if (m_time_remain <= 0f)
			{
				m_time_remain = 0f;
				m_is_time_up = true;
				SetEnd(false);
			}
		}
	}

	private void SetEnd(bool win)
	{
		m_is_end = true;
		m_is_win = win;
	}

	public bool IsWin()
	{
		return m_is_win;
	}

	/// <summary>
	/// The player gives up: the battle ends as a loss.
	/// </summary>
	public void SetGiveUp()
	{
		m_is_give_up = true;
		SetEnd(false);
	}

	/// <summary>
	/// The enemy withdraws: the battle ends as a win without the win show.
	/// </summary>
	public void SetEnemyGiveUp()
	{
		m_give_up_enemy = true;
		BtlPlayer enemy = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);
		foreach (Ship ship in enemy.m_ship)
		{
			if (ship != null && ship.IsLive()) { ship.SetEnemyGiveup(); }
		}
		SetEnd(true);
	}

	//==========================================================================
	// conditions

	private bool IsLose()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (m_mast_destroy[(int)PLAYER_TYPE.PLAYER])
		{
			return true;
		}
		BtlPlayer player = btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
		if (player.m_ship.Length > 0)
		{
			Ship mother = player.m_ship[player.m_mother_ship_index];
			if (mother != null && !mother.IsLive() && ShipUtil.IsMotherShip(mother.m_ship_id))
			{
				return true;
			}
			bool any = false;
			foreach (Ship ship in player.m_ship)
			{
				if (ship != null && ship.IsAtkTarget() && ship.IsLive()) { any = true; break; }
			}
			if (!any)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Whether every victory condition holds (with none: the default one).
	/// </summary>
	public bool IsConditionClear()
	{
		bool has_condition = false;
		foreach (SvVictoryCondition cond in m_victory_conditions)
		{
			if (cond == null || cond.cond_tgt == (int)VICTORY_CONDITION_TGT_TYPE.NONE)
			{
				continue;
			}
			has_condition = true;
			if (!IsConditionClear(cond))
			{
				return false;
			}
		}
		return has_condition || IsDefaultConditionClear();
	}

	/// <summary>
	/// The enemy mother ship has sunk; an enemy without one must lose every ship that counts.
	/// </summary>
	private bool IsDefaultConditionClear()
	{
		if (m_mast_destroy[(int)PLAYER_TYPE.ENEMY])
		{
			return true;
		}
		BtlPlayer enemy = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);
		bool has_mother = false;
		bool any_live = false;
		foreach (Ship ship in enemy.m_ship)
		{
			if (ship == null) { continue; }
			if (ShipUtil.IsMotherShip(ship.m_ship_id))
			{
				has_mother = true;
				if (!ship.IsLive()) { return true; }
			}
			if (ship.IsAtkTarget() && ship.IsLive()) { any_live = true; }
		}
		return !has_mother && !any_live && enemy.m_ship.Length > 0;
	}

	private bool IsConditionClear(SvVictoryCondition cond)
	{
		BtlPlayer enemy = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);
		switch ((VICTORY_CONDITION_TGT_TYPE)cond.cond_tgt)
		{
		case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
			return !enemy.IsCharaLive();
		case VICTORY_CONDITION_TGT_TYPE.SHIP:
			{
				Ship ship = GetShip(enemy, cond.ship_index);
				return ship == null || !ship.IsLive();
			}
		case VICTORY_CONDITION_TGT_TYPE.CHARA:
			{
				CharaBase chara = GetChara(enemy, cond.ship_index, cond.tgt_index);
				return chara == null || !chara.IsLive();
			}
		case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
			{
				ShipObject obj = GetShipObject(enemy, cond.ship_index, cond.tgt_index);
				return obj == null || !obj.IsLive();
			}
		}
		return IsDefaultConditionClear();
	}

	private static Ship GetShip(BtlPlayer player, int ship_idx)
	{
		if (ship_idx < 0 || ship_idx >= player.m_ship.Length) { return null; }
		return player.m_ship[ship_idx];
	}

	private static CharaBase GetChara(BtlPlayer player, int ship_idx, int team_idx)
	{
		foreach (CharaBase c in player.m_soldier)
		{
			if (c.m_my_ship_idx == ship_idx && c.m_team_idx == team_idx) { return c; }
		}
		return null;
	}

	private static ShipObject GetShipObject(BtlPlayer player, int ship_idx, int obj_idx)
	{
		Ship ship = GetShip(player, ship_idx);
		if (ship == null) { return null; }
		ShipObject[] objs = ship.GetShipObject();
		if (obj_idx < 0 || obj_idx >= objs.Length) { return null; }
		return objs[obj_idx];
	}

	/// <summary>
	/// Marks the targets of the victory conditions (the enemy mother ship by default).
	/// </summary>
	public void SetConditionMark()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		BtlPlayer enemy = btl_main.GetBtlPlayer(PLAYER_TYPE.ENEMY);
		bool has_condition = false;
		foreach (SvVictoryCondition cond in m_victory_conditions)
		{
			if (cond == null) { continue; }
			GameObject obj = null;
			switch ((VICTORY_CONDITION_TGT_TYPE)cond.cond_tgt)
			{
			case VICTORY_CONDITION_TGT_TYPE.SHIP:
				{
					Ship ship = GetShip(enemy, cond.ship_index);
					if (ship != null) { obj = ship.gameObject; }
				}
				break;
			case VICTORY_CONDITION_TGT_TYPE.CHARA:
				{
					CharaBase c = GetChara(enemy, cond.ship_index, cond.tgt_index);
					if (c != null) { obj = c.gameObject; }
				}
				break;
			case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
				{
					ShipObject so = GetShipObject(enemy, cond.ship_index, cond.tgt_index);
					if (so != null) { obj = so.gameObject; }
				}
				break;
			case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
				foreach (CharaBase c in enemy.m_soldier)
				{
					btl_main.m_sprite_manager.SetConditionTargetMark(c.gameObject);
				}
				has_condition = true;
				break;
			}
			if (obj != null)
			{
				btl_main.m_sprite_manager.SetConditionTargetMark(obj);
				has_condition = true;
			}
		}
		if (!has_condition && enemy.m_ship.Length > 0)
		{
			Ship mother = enemy.m_ship[enemy.m_mother_ship_index];
			if (mother != null && ShipUtil.IsMotherShip(mother.m_ship_id))
			{
				btl_main.m_sprite_manager.SetConditionTargetMark(mother.gameObject);
			}
		}
	}

	//==========================================================================
	// tallies

	/// <summary>
	/// A side's mother ship sank.
	/// </summary>
	public void DestroyMast(int pl_idx)
	{
		if (pl_idx >= 0 && pl_idx < m_mast_destroy.Length)
		{
			m_mast_destroy[pl_idx] = true;
		}
	}

	/// <summary>
	/// HP change of a side's ships (negative is damage).
	/// </summary>
	public void ChangeHP(int pl_idx, int add)
	{
		if (add < 0 && pl_idx >= 0 && pl_idx < m_damage.Length)
		{
			m_damage[pl_idx] -= add;
		}
	}

	/// <summary>
	/// Damage dealt by atk_object (heals are not counted).
	/// </summary>
	public void AddAttackDamage(BtlObject atk_object, int damage)
	{
		if (atk_object == null || damage <= 0 || atk_object.m_pl_idx < 0 || atk_object.m_pl_idx >= m_attack_damage.Length)
		{
			return;
		}
		m_attack_damage[atk_object.m_pl_idx] += damage;
	}

	public void AddDefeatShip(int ship_id, int level)
	{
		DefeatData data;
		data.id = ship_id;
		data.level = level;
		m_defeat_ship.Add(data);
	}

	public void AddDefeatHero(int hero_id, int level)
	{
		DefeatData data;
		data.id = hero_id;
		data.level = level;
		m_defeat_hero.Add(data);
	}

	public void PlusItemCount()
	{
		++m_item_count;
	}

	public void PlusSPItemCount()
	{
		++m_sp_item_count;
	}

	public void AddPlunder(SHIP_OBJ_RESOURCE_ID kind, int amount)
	{
		if (kind == SHIP_OBJ_RESOURCE_ID.GOLD) { m_plunder_gold += amount; }
		else if (kind == SHIP_OBJ_RESOURCE_ID.FOOD) { m_plunder_food += amount; }
	}

	/// <summary>
	/// Score of the battle: the share of the enemy's ship HP destroyed plus the share of the
	/// player's kept, each up to 100 (a loss scores only the first).
	/// </summary>
	public int CalcPoint()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		BtlPlayer player = btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
		BtlPlayer enemy = btl_main.GetBtlPlayer(PLAYER_TYPE.ENEMY);
		int en_max = Mathf.Max(1, enemy.CalcMaxHP());
		int pl_max = Mathf.Max(1, player.CalcMaxHP());
		int destroyed = Mathf.Clamp(100 * (en_max - enemy.CalcHP()) / en_max, 0, 100);
		int kept = Mathf.Clamp(100 * player.CalcHP() / pl_max, 0, 100);
		return m_is_win ? destroyed + kept : destroyed;
	}

	/// <summary>
	/// The remaining seconds shown by the battle clock.
	/// </summary>
	public float GetRemainTime()
	{
		return m_timer_infinity ? 0f : Mathf.Max(0f, m_time_remain);
	}
}
