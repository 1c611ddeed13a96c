using System;
using UnityEngine;

/// <summary>
/// A fighting character (the hero of a ship's team). It rides its ship until the ship stops or is
/// hit, then looks for the nearest target, walks or flies to it and attacks with its unit type's
/// attack; motions come from BtlMotionData and decide when the attack hits. CharaHero adds skills.
/// </summary>
public class CharaBase : BtlObject
{
	public const float DEAD_TIME = 2.0f;			// seconds the dead body stays
	public const float TGT_RECALC_TIME = 1.0f;		// seconds between target searches
	private const float DEFAULT_SPEED = 8.0f;		// move speed when the unit type has none
	private const float DEFAULT_ATTACK_RANGE = 4.0f;
	private const float DEFAULT_ATTACK_TIME = 1.0f;
	private const float DEFAULT_RADIUS = 1.0f;

	// data
	public int m_unit_id;						// hero id
	public BtlUnitOneData m_unit_data;
	public ClUnitTypeData m_cl_unit_type_data;
	public SvUnitTypeData m_sv_unit_type_data;
	public CharaParam m_param = new CharaParam();
	public AttackData m_attack_data;			// the unit type's normal attack

	// place
	public int m_my_ship_idx = -1;				// its own ship
	public int m_team_idx = -1;					// its team (barrack) on that ship
	public Team m_team;
	public bool m_item_drop;
	public float m_remain_hp_rate = 1f;

	// parts
	public CModelBase m_model_base;
	// Skill controller of a hero; other characters have none.
	public CharaSkillController m_skill_controller
	{
		get { CharaHero hero = this as CharaHero; return (hero != null) ? hero.m_skill_controller : null; }
	}
	public CharaMoveController m_move_controller;
	public CharaMoveControllerGround m_move_cont_ground;	// a walker's (m_move_controller too)
	public CharaShadow m_shadow;

	// AI
	public BtlObject m_tgt_object;				// current target
	public float m_tgt_recalc_timer;			// seconds to the next search
	public bool m_ai_stop;						// stopped by the player (player units wait for a sortie)
	public bool m_boarding_wait;				// rides its ship until the ship stops or is hit
	public bool m_go_ship;						// its ship has set off
	public float m_attack_timer;				// seconds to the next normal attack
	public float m_spawn_timer;
	public Vector3 m_home_pos;					// where a defender returns to, in m_home_base's space (GetHomePos)
	private Transform m_home_base;				// the ship (or node) it was set on, which it moves with
	public BtlObject m_last_atk_object;

	// motion
	public BTL_MOTION m_motion = BTL_MOTION.NONE;
	public BTL_MOTION m_next_motion = BTL_MOTION.NONE;
	public BtlMotionData m_motion_data;
	public float m_motion_timer;				// seconds into the motion
	public bool m_attack_done;					// the attack of the motion has been fired

	// end
	public bool m_dead;
	public float m_dead_timer;
	public bool m_game_clear;

	private TargetGetData m_tgt_get_data = new TargetGetData();

	/// <summary>
	/// Raised once when it falls.
	/// </summary>
	public event Action eventDead;

	//==========================================================================
	// load

	/// <summary>
	/// Loads its tables, model and move controller. unit_type picks the ClUnitTypeData row,
	/// sv_unit_type the server's unit values.
	/// </summary>
	public void Load(BtlPlayer my_player, BtlPlayer en_player, int unit_id, int unit_type, int sv_unit_type, int pl_idx, int ship_idx, int idx)
	{
		base.Load(my_player, en_player, BTL_OBJ_TYPE.CHARA, pl_idx, ship_idx, idx);
		m_unit_id = unit_id;
		m_my_ship_idx = ship_idx;
		m_cl_unit_type_data = DataTableManager.GetData<ClUnitTypeData>(unit_type);
		if (m_cl_unit_type_data == null)
		{
			m_cl_unit_type_data = new ClUnitTypeData();
		}
		m_sv_unit_type_data = GetSvUnitTypeData(sv_unit_type);
		m_attack_data = (m_cl_unit_type_data.attack_id != 0) ? DataTableManager.GetData<AttackData>(m_cl_unit_type_data.attack_id) : null;

		m_model_base = new CModelBase();
		m_model_base.Load(BtlDef.CHARA_MDL_PATH + GetMdlName(pl_idx) + ".prefab", transform);

		if (m_cl_unit_type_data.move_type == BTL_MOVE_TYPE.FLY)
		{
			m_move_controller = new CharaMoveControllerFly();
		}
		else
		{
			m_move_cont_ground = new CharaMoveControllerGround();
			m_move_controller = m_move_cont_ground;
		}
		m_move_controller.Load(this);
	}

	private static SvUnitTypeData GetSvUnitTypeData(int id)
	{
		BaseData base_data = BaseDataManager.GetBaseData();
		if (base_data != null && base_data.unitTypeList != null && base_data.unitTypeList.ContainsKey(id))
		{
			return base_data.unitTypeList[id];
		}
		return new SvUnitTypeData();
	}

	/// <summary>
	/// Places it (on its ship, at its barrack) and takes its unit data.
	/// </summary>
	public virtual void Setup(CharaBaseSetupData setup_data)
	{
		m_unit_data = setup_data.unit_data;
		m_team = setup_data.team;
		m_team_idx = setup_data.team_idx;
		m_my_ship_idx = setup_data.ship_idx;
		m_item_drop = setup_data.item_drop;
		m_remain_hp_rate = setup_data.remain_hp_rate;
		m_spawn_timer = setup_data.spawn_time;

		int ride_pl = (setup_data.ride_pl_idx >= 0) ? setup_data.ride_pl_idx : m_pl_idx;
		int ride_ship = (setup_data.ride_ship_idx >= 0) ? setup_data.ride_ship_idx : setup_data.ship_idx;
		m_ship_pl_idx = ride_pl;
		m_ship_idx = ride_ship;

		Transform parent = setup_data.parent;
		Ship ship = GetRideShip();
		if (parent == null && ship != null)
		{
			parent = ship.transform;
		}
		if (parent != null)
		{
			transform.parent = parent;
		}
		Vector3 pos = setup_data.pos;
		if (ship != null && setup_data.cell_idx >= 0)
		{
			pos = ship.Grid.GetCellCenter(setup_data.cell_idx);
		}
		transform.position = pos;
		m_home_base = parent;
		m_home_pos = (parent != null) ? parent.InverseTransformPoint(pos) : pos;
		m_boarding_wait = true;
		m_go_ship = false;
		if (m_shadow == null)
		{
			m_move_controller.SetupShadow();
		}
	}

	public override void Init()
	{
		base.Init();
		m_radius = (m_cl_unit_type_data.radius > 0f) ? m_cl_unit_type_data.radius : DEFAULT_RADIUS;
		m_hp_disp_time = 2.0f;
		m_tgt_object = null;
		m_tgt_recalc_timer = 0f;
		m_attack_timer = 0f;
		m_dead = false;
		m_dead_timer = 0f;
		m_game_clear = false;
		m_last_atk_object = null;
		m_attack_done = false;
		m_move_controller.Init();
		m_motion = BTL_MOTION.NONE;
		ChangeMotion(BTL_MOTION.WAIT);
	}

	/// <summary>
	/// Battle values from the unit data; remain_hp_rate of the HP is left (at least 1).
	/// </summary>
	public virtual void SetParam(BtlUnitOneData unit_one_data, float remain_hp_rate)
	{
		m_unit_data = unit_one_data;
		m_remain_hp_rate = remain_hp_rate;
		int lv = (unit_one_data != null) ? unit_one_data.lv : 1;
		m_param.Init();
		m_param.max_hp = (unit_one_data != null && unit_one_data.hp > 0) ? unit_one_data.hp : GetDebugHpParam(lv);
		m_param.atk = (unit_one_data != null && unit_one_data.atk > 0) ? unit_one_data.atk : GetDebugAtkParam(lv);
		m_param.ship_atk_power = (unit_one_data != null) ? unit_one_data.cannon_skill : 0;
		m_param.ship_atk_speed = (unit_one_data != null) ? unit_one_data.cannon_interval : 0;
		m_param.hp = Mathf.Max(1, Mathf.CeilToInt(m_param.max_hp * Mathf.Clamp01(remain_hp_rate)));
		if (remain_hp_rate <= 0f)
		{
			m_param.hp = 0;
		}
	}

	public virtual int GetDebugHpParam(int lv) { return 100; }
	public virtual int GetDebugAtkParam(int lv) { return 10; }

	/// <summary>
	/// Applies the passive HP rate to the HP and its maximum.
	/// </summary>
	public override void ApplyPassiveEffect_HP()
	{
		float rate = m_passive_param.add_hp_rate;
		m_param.max_hp = Mathf.CeilToInt(m_param.max_hp * rate);
		m_param.hp = Mathf.Min(m_param.max_hp, Mathf.CeilToInt(m_param.hp * rate));
	}

	/// <summary>
	/// Preloads the shots of its normal attack.
	/// </summary>
	public virtual void SetLoadFly()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main != null && m_attack_data != null)
		{
			btl_main.m_fly_manager.SetLoadFlyAttackID(m_attack_data, m_pl_idx);
		}
	}

	public virtual string GetMdlName(int pl_idx) { return string.Empty; }
	public virtual bool IsHero() { return false; }
	public virtual bool IsHPDisp() { return false; }
	public virtual float GetScale() { return 1f; }
	public override float GetEffectScale() { return GetScale(); }
	public override int GetEffectPlayStockMax() { return BtlDef.EFF_STOCK_CHARA_MAX; }

	//==========================================================================
	// values

	public override bool IsLive()
	{
		return !m_dead && m_param.hp > 0;
	}

	public override float GetHP() { return m_param.hp; }
	public override float GetMaxHP() { return Mathf.Max(1, m_param.max_hp); }
	public override int GetID() { return m_unit_id; }
	public override ATK_TYPE GetAttackType() { return ATK_TYPE.SHOT; }
	public override bool IsFly() { return m_cl_unit_type_data.move_type == BTL_MOVE_TYPE.FLY; }

	public override Vector3 GetPosition()
	{
		return transform.position;
	}

	public override Transform GetNodeTransform(BTL_NODE node)
	{
		if (node == BTL_NODE.GROUND || m_model_base == null)
		{
			return transform;
		}
		return m_model_base.GetNodeTransform(node);
	}

	public override Transform GetEffectNode()
	{
		return transform;
	}

	public override Vector3 GetTargetCursorPos()
	{
		return Vector3.up * 6f;
	}

	public override void CalcAttackParam()
	{
		// Same scale as facilities and cannons: table damage is per hundred attack points.
		m_attack_param.power = m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE;
		m_attack_param.bonus = GetAttackBonus();
	}

	public override float GetPercentPower()
	{
		return m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE * BtlDef.PERCENT_DAMAGE_RATE;
	}

	public override bool IsAttackActionOK()
	{
		return IsLive() && gameObject.activeInHierarchy;
	}

	public override bool IsCounterOK()
	{
		return IsLive();
	}

	/// <summary>
	/// Characters answer the unit target types; facility types never match them.
	/// </summary>
	public override bool CheckTgtType(BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
	{
		switch (tgt_type)
		{
		case BTL_TGT_TYPE.NONE:
		case BTL_TGT_TYPE.ANY:
		case BTL_TGT_TYPE.UNIT:
			return true;
		case BTL_TGT_TYPE.FLY:
			return IsFly();
		case BTL_TGT_TYPE.CANNONEER:
			return IsCannoneer();
		case BTL_TGT_TYPE.HEAL:
		case BTL_TGT_TYPE.HEAL_UNIT:
			return search_obj != this && IsHealTarget();
		}
		return false;
	}

	public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id)
	{
		sprite_stock.offset_pos = Vector3.zero;
		sprite_stock.disp_timer = m_hp_disp_time;
	}

	/// <summary>
	/// Where a defender returns to: its place on the ship it was set on, wherever that ship is now.
	/// </summary>
	public Vector3 GetHomePos()
	{
		return (m_home_base != null) ? m_home_base.TransformPoint(m_home_pos) : m_home_pos;
	}

	public AD_TYPE GetMyAD()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		return (btl_main != null) ? btl_main.GetPlayerAD(m_pl_idx) : (m_pl_idx == 0 ? AD_TYPE.ATTACK : AD_TYPE.DEFENSE);
	}

	public BtlPlayer GetBtlPlayer(int pl_idx)
	{
		return BtlMain.GetBtlMain().GetBtlPlayer(pl_idx);
	}

	public Ship GetMyShip()
	{
		if (m_my_player == null || m_my_player.m_ship == null || m_my_ship_idx < 0 || m_my_ship_idx >= m_my_player.m_ship.Length)
		{
			return null;
		}
		return m_my_player.m_ship[m_my_ship_idx];
	}

	/// <summary>
	/// The ship it stands on, null in the sea or the air.
	/// </summary>
	public Ship GetRideShip()
	{
		if (m_ship_pl_idx < 0 || m_ship_idx < 0)
		{
			return null;
		}
		BtlPlayer player = (m_ship_pl_idx == m_pl_idx) ? m_my_player : m_en_player;
		if (player == null || player.m_ship == null || m_ship_idx >= player.m_ship.Length)
		{
			return null;
		}
		return player.m_ship[m_ship_idx];
	}

	/// <summary>
	/// What its own ship's first weapon aims at.
	/// </summary>
	public BtlObject GetMyShipTargetObject()
	{
		Ship ship = GetMyShip();
		return (ship != null) ? ship.GetIsBasicFacilityTarget() : null;
	}

	public bool CheckShipDead(int pl_idx, int ship_idx)
	{
		Ship ship = BtlMain.GetBtlMain().GetShip(pl_idx, ship_idx);
		return ship == null || !ship.IsLive();
	}

	public bool IsCannoneer()
	{
		return IsLive() && m_cl_unit_type_data.unit_type == UNIT_TYPE.CANNONEER;
	}

	/// <summary>
	/// Whether it can play the cannoneer motion now: alive, on its own ship and not busy.
	/// </summary>
	public bool IsCannoneerMotion()
	{
		if (!IsLive() || m_ship_pl_idx != m_pl_idx || m_ship_idx != m_my_ship_idx)
		{
			return false;
		}
		return m_motion_data == null || m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.NONE;
	}

	public void SetCannoneerMotion()
	{
		SetNextMotion(BTL_MOTION.CANNONEER, true);
	}

	public float GetSkillReloadRate()
	{
		return m_passive_param.skill_reload_rate * GetAttackSpeedRate();
	}

	public void SetRotY(float rot_y)
	{
		transform.rotation = Quaternion.Euler(0f, rot_y, 0f);
	}

	public void SetForcePosition(Vector3 pos)
	{
		transform.position = pos;
	}

	/// <summary>
	/// Move distance of one frame (0 while paralysed or stopped).
	/// </summary>
	public float GetMoveSpeed(bool isJihatu)
	{
		float speed = (m_sv_unit_type_data != null && m_sv_unit_type_data.speed > 0) ? m_sv_unit_type_data.speed : DEFAULT_SPEED;
		speed *= m_passive_param.move_speed_rate;
		if (m_move_controller != null && m_move_controller.IsOcean())
		{
			speed *= m_passive_param.swim_speed_rate;
		}
		if (isJihatu)
		{
			speed *= GetStatusChangeRate(STATUS_CHANGE_TYPE.SPEED_RATE);
		}
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.PARALYSIS))
		{
			speed = 0f;
		}
		return Mathf.Max(0f, speed) * BtlFunc.GetFrameTime(false);
	}

	public float GetAttackRange()
	{
		float range = (m_sv_unit_type_data != null && m_sv_unit_type_data.attack_range > 0f) ? m_sv_unit_type_data.attack_range : DEFAULT_ATTACK_RANGE;
		return range * GetAttackRangeRate();
	}

	/// <summary>
	/// Whether tgt_pos is within its attack range (the two radii included).
	/// </summary>
	public bool CheckAttackRange(Vector3 my_pos, Vector3 tgt_pos, float tgt_radius)
	{
		float range = GetAttackRange() + tgt_radius + m_radius;
		float h_max = 1000f;
		float h_min = -1000f;
		if (m_sv_unit_type_data != null && m_sv_unit_type_data.attack_height > m_sv_unit_type_data.attack_low)
		{
			h_max = m_sv_unit_type_data.attack_height;
			h_min = m_sv_unit_type_data.attack_low;
		}
		return BtlFunc.IsInsideOfRange(my_pos, tgt_pos, range, -1f, h_max, h_min, -1f, 0f);
	}

	/// <summary>
	/// Search conditions for its targets (the caller may change the copy it gets).
	/// </summary>
	public TargetGetData GetTargetGetData()
	{
		float search = (m_sv_unit_type_data != null && m_sv_unit_type_data.search_range > 0f) ? m_sv_unit_type_data.search_range : -1f;
		m_tgt_get_data.atk_type = GetAttackType();
		m_tgt_get_data.atk_move_type = m_cl_unit_type_data.move_type;
		m_tgt_get_data.search_type = SEARCH_TYPE.NEAREST;
		m_tgt_get_data.tgt_type = (m_cl_unit_type_data.unit_type == UNIT_TYPE.HEALER) ? BTL_TGT_TYPE.HEAL : BTL_TGT_TYPE.ANY;
		m_tgt_get_data.tgt_any = m_cl_unit_type_data.unit_type != UNIT_TYPE.HEALER;
		m_tgt_get_data.find_type = OBJ_FIND_TYPE.ALL;
		m_tgt_get_data.find_color_type = ColorTypeDef.ALL;
		m_tgt_get_data.search_range_out = search;
		m_tgt_get_data.search_range_in = -1f;
		m_tgt_get_data.search_h_max = 1000f;
		m_tgt_get_data.search_h_min = -1000f;
		m_tgt_get_data.deg = -1f;
		m_tgt_get_data.my_rot_y = GetRotY();
		return m_tgt_get_data;
	}

	//==========================================================================
	// AI state

	public void SetAIStop(bool flag)
	{
		m_ai_stop = flag;
	}

	/// <summary>
	/// Whether its AI runs: not stopped by the player, its side or a status change, and off its
	/// ship's deck wait.
	/// </summary>
	public bool IsNotAiStop()
	{
		if (!IsLive() || m_ai_stop || m_boarding_wait || m_game_clear)
		{
			return false;
		}
		if (m_my_player != null && m_my_player.m_ai_stop)
		{
			return false;
		}
		if (m_spawn_timer > 0f)
		{
			return false;
		}
		if (m_st_change_time != null && m_st_change_time[(int)STATUS_CHANGE.AI_LOW] > 0f)
		{
			return false;
		}
		return !IsStatusChangeType(STATUS_CHANGE_TYPE.PARALYSIS);
	}

	/// <summary>
	/// Its ship has set off; release_ai_stop also ends a player stop.
	/// </summary>
	public void GoShip(bool release_ai_stop)
	{
		m_go_ship = true;
		if (release_ai_stop)
		{
			SetAIStop(false);
		}
	}

	/// <summary>
	/// Leaves the deck wait and starts fighting.
	/// </summary>
	public void SetFight()
	{
		if (!IsLive())
		{
			return;
		}
		m_boarding_wait = false;
		m_move_controller.SetFight();
	}

	/// <summary>
	/// Whether it turns on atk_object that hit its ship: when it has no target of its own and
	/// the attacker can be countered.
	/// </summary>
	public bool IsCounter(BtlObject atk_object, ATK_TYPE atk_type)
	{
		if (atk_object == null || !atk_object.IsLive() || !atk_object.IsCounterOK())
		{
			return false;
		}
		if (atk_object.m_pl_idx == m_pl_idx)
		{
			return false;
		}
		return m_tgt_object == null || !m_tgt_object.IsLive();
	}

	//==========================================================================
	// exec

	public override void Exec()
	{
		base.Exec();
		if (m_dead)
		{
			ExecMotion();
			if (m_dead_timer > 0f)
			{
				m_dead_timer -= BtlFunc.GetFrameTime(false);
				if (m_dead_timer <= 0f && m_model_base != null)
				{
					m_model_base.SetActive(false);
					if (m_shadow != null) { m_shadow.gameObject.SetActive(false); }
				}
			}
			return;
		}

		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main.m_mode == BATTLE_MODE.BATTLE)
		{
			if (m_spawn_timer > 0f) { m_spawn_timer -= BtlFunc.GetFrameTime(false); }
			if (m_attack_timer > 0f) { m_attack_timer -= BtlFunc.GetFrameTime(false) * GetAttackSpeedRate(); }
			ExecActionOneCycle();
		}
		ExecMotion();
	}

	/// <summary>
	/// One frame of decisions: keep a target, attack it in range, or move toward it.
	/// </summary>
	public virtual void ExecActionOneCycle()
	{
		if (m_move_controller.IsOnDeadShip())
		{
			m_move_controller.CheckBoardingShipDead();
		}
		if (!IsNotAiStop())
		{
			m_move_controller.Exec();
			return;
		}

		UpdateTarget();
		if (IsAttackMotion())
		{
			return;
		}
		if (m_tgt_object != null && CheckAttackRange(GetPosition(), m_tgt_object.GetPosition(), m_tgt_object.GetRadius()))
		{
			FaceTo(m_tgt_object.GetPosition());
			if (m_attack_timer <= 0f)
			{
				m_attack_timer = GetAttackInterval();
				SetNormalAttackMotion();
			}
			else
			{
				SetNextMotion(m_move_controller.IsOcean() ? BTL_MOTION.SWIM : BTL_MOTION.IDLE, false);
			}
			return;
		}
		m_move_controller.Exec();
	}

	/// <summary>
	/// Keeps the target while it lives (a provoker always wins); searches again every
	/// TGT_RECALC_TIME.
	/// </summary>
	private void UpdateTarget()
	{
		if (m_provoke_object != null && m_provoke_object.IsLive())
		{
			m_tgt_object = m_provoke_object;
			return;
		}
		m_tgt_recalc_timer -= BtlFunc.GetFrameTime(false);
		bool lost = m_tgt_object == null || !m_tgt_object.IsLive() || !m_tgt_object.IsAttackActionOK();
		if (!lost && m_tgt_recalc_timer > 0f)
		{
			return;
		}
		m_tgt_recalc_timer = TGT_RECALC_TIME;
		TargetGetData data = GetTargetGetData();
		if (m_force_tgt_type != BTL_TGT_TYPE.NONE)
		{
			data.tgt_type = m_force_tgt_type;
		}
		int find_pl_idx = BtlFunc.GetFindTargetPlayerIdx(m_pl_idx, data.tgt_type);
		BtlObject found = BtlTargetSearch.GetDistAngleBtlObject(find_pl_idx, this, GetPosition(), data);
		if (found != null || lost)
		{
			m_tgt_object = found;
		}
	}

	private float GetAttackInterval()
	{
		float time = (m_sv_unit_type_data != null && m_sv_unit_type_data.attack_time > 0f) ? m_sv_unit_type_data.attack_time : DEFAULT_ATTACK_TIME;
		return time;
	}

	public void FaceTo(Vector3 pos)
	{
		Vector3 d = pos - GetPosition();
		if (d.x * d.x + d.z * d.z > 0.0001f)
		{
			SetRotY(BtlFunc.CalcTargetAngleXZ(pos, GetPosition()));
		}
	}

	/// <summary>
	/// Starts its normal attack motion; CharaHero may put a passive attack in its place.
	/// </summary>
	public virtual void SetNormalAttackMotion()
	{
		SetNextMotion(BTL_MOTION.ATTACK_01, true);
	}

	//==========================================================================
	// motion

	public bool IsAttackMotion()
	{
		return m_motion_data != null && m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE && IsMotionLive();
	}

	/// <summary>
	/// Whether the motion is still running (looping motions always are).
	/// </summary>
	private bool IsMotionLive()
	{
		return m_motion_data == null || m_motion_data.frame <= 0 || m_motion_timer < GetMotionLength();
	}

	private float GetMotionLength()
	{
		return (m_motion_data != null) ? BtlFunc.ChangeFrame2Sec(m_motion_data.frame, BtlDef.EXCEL_FRAME_RATE) : 0f;
	}

	private static bool IsLoopData(BtlMotionData data)
	{
		return data == null || data.frame <= 0;
	}

	/// <summary>
	/// Asks for a motion. isForce starts it at once; otherwise it starts at once only over a
	/// looping motion of no higher priority, and else follows the running one.
	/// </summary>
	public void SetNextMotion(BTL_MOTION motion, bool isForce)
	{
		if (motion == BTL_MOTION.NONE || m_dead)
		{
			return;
		}
		if (isForce)
		{
			ChangeMotion(motion);
			return;
		}
		if (motion == m_motion)
		{
			return;
		}
		BtlMotionData next = DataTableManager.GetData<BtlMotionData>((int)motion);
		bool over_loop = IsLoopData(m_motion_data) && (m_motion_data == null || next == null || next.prio >= m_motion_data.prio);
		if (over_loop || !IsMotionLive())
		{
			ChangeMotion(motion);
		}
		else
		{
			m_next_motion = motion;
		}
	}

	/// <summary>
	/// Starts a motion whatever runs; restart_same also restarts the motion already playing.
	/// </summary>
	public void SetForceMotion(BTL_MOTION motion, bool restart_same)
	{
		if (motion == m_motion && !restart_same && IsMotionLive())
		{
			return;
		}
		ChangeMotion(motion);
	}

	protected void ChangeMotion(BTL_MOTION motion)
	{
		motion = ChangeMotionBefore(motion);
		m_motion = motion;
		m_next_motion = BTL_MOTION.NONE;
		m_motion_data = DataTableManager.GetData<BtlMotionData>((int)motion);
		if (m_motion_data == null)
		{
			// A motion without a table row loops and does not attack.
			m_motion_data = new BtlMotionData();
			m_motion_data.name = motion.ToString().ToLower();
			m_motion_data.scale = 1f;
		}
		m_motion_timer = 0f;
		m_attack_done = false;
		PlayMotionClip();
		ChangeMotionAfter(motion);
		if (m_motion_data != null && m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE)
		{
			ChangeMotionAfterAttack();
			m_attack_done = true;
		}
	}

	private void PlayMotionClip()
	{
		if (m_motion_data == null || m_model_base == null || m_model_base.m_mdl == null)
		{
			return;
		}
		Animation anim = m_model_base.m_mdl.GetComponent<Animation>();
		if (anim != null && !string.IsNullOrEmpty(m_motion_data.name) && anim.GetClip(m_motion_data.name) != null)
		{
			anim.Stop();
			anim.Play(m_motion_data.name);
		}
	}

	public virtual BTL_MOTION ChangeMotionBefore(BTL_MOTION motion_id) { return motion_id; }
	public virtual void ChangeMotionAfter(BTL_MOTION motion_id) { }

	/// <summary>
	/// Fires the attack of the motion just started (a normal attack for ATTACK motions).
	/// </summary>
	public virtual void ChangeMotionAfterAttack()
	{
		if (m_motion_data != null && m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
		{
			ChangeMotionAfterAttackData(GetNowMotionAttackID(), GetNowMotionAttackData(), m_tgt_object);
		}
	}

	public virtual AttackData GetNowMotionAttackData()
	{
		if (m_motion_data != null && m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
		{
			return m_attack_data;
		}
		return null;
	}

	public virtual int GetNowMotionAttackID()
	{
		if (m_motion_data != null && m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK)
		{
			return m_cl_unit_type_data.attack_id;
		}
		return 0;
	}

	/// <summary>
	/// Begins one attack: a new attack id, facing the target, its shots, effects and sounds. The
	/// hits follow frame by frame in ExeCalcAttackHit.
	/// </summary>
	public void ChangeMotionAfterAttackData(int attack_id, AttackData attack_data, BtlObject tgt_object)
	{
		if (attack_data == null)
		{
			return;
		}
		m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		SetFlyAttackRotY(tgt_object);
		float rot_y = GetRotY();
		CalcFlyAttackRotY(ref rot_y);

		m_first_fly_idx = -1;
		TargetGetData tgt_data = GetTargetGetData();
		tgt_data.search_range_out = GetAttackRange() + 2f * m_radius;
		SetFlyAttack(attack_id, attack_data, tgt_object, GetPosition(), rot_y, tgt_data);

		if (attack_data.eff_play != null)
		{
			foreach (int eff_id in attack_data.eff_play)
			{
				if (eff_id != 0) { SetEffectPlay(eff_id, rot_y, IsNoTimeStop()); }
			}
		}
		if (attack_data.se_id != null)
		{
			foreach (string se in attack_data.se_id)
			{
				if (!string.IsNullOrEmpty(se) && se != "NONE") { SeManager.PlaySE(se); }
			}
		}
	}

	/// <summary>
	/// Turns to face the target before an attack.
	/// </summary>
	public virtual void SetFlyAttackRotY(BtlObject tgt_object)
	{
		if (tgt_object != null)
		{
			FaceTo(tgt_object.GetPosition());
		}
	}

	public virtual void CalcFlyAttackRotY(ref float rot_y)
	{
	}

	/// <summary>
	/// Checks the live hits of the running attack motion.
	/// </summary>
	public virtual void ExeCalcAttackHit()
	{
		AttackData attack_data = GetNowMotionAttackData();
		if (attack_data != null)
		{
			CalcAttackHit(m_tgt_object, attack_data, m_attack_uniq, m_motion_timer);
		}
	}

	/// <summary>
	/// Advances the motion: attack hits while it runs, then the next motion when it ends.
	/// </summary>
	private void ExecMotion()
	{
		if (m_motion_data == null)
		{
			return;
		}
		float dt = BtlFunc.GetFrameTime(IsNoTimeStop());
		if (m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE)
		{
			dt *= GetAttackSpeedRate();
			if (IsMotionLive() && IsLive())
			{
				ExeCalcAttackHit();
			}
		}
		m_motion_timer += dt;
		if (m_motion_data.frame > 0 && m_motion_timer >= GetMotionLength())
		{
			if (m_motion == BTL_MOTION.DEAD)
			{
				return;
			}
			BTL_MOTION next = m_next_motion;
			if (next == BTL_MOTION.NONE)
			{
				next = (m_motion_data.next != BTL_MOTION.NONE) ? m_motion_data.next : BTL_MOTION.IDLE;
			}
			if (next == m_motion && m_motion_data.frame > 0)
			{
				m_motion_timer = 0f;
				m_next_motion = BTL_MOTION.NONE;
				return;
			}
			ChangeMotion(next);
		}
	}

	//==========================================================================
	// damage and end

	public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y)
	{
		if (!IsLive())
		{
			return;
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main.m_mode != BATTLE_MODE.BATTLE || btl_main.m_stop_wait_frame > 0)
		{
			return;
		}
		if (!string.IsNullOrEmpty(attack_data.hit_se) && attack_data.hit_se != "NONE")
		{
			SeManager.PlaySE(attack_data.hit_se);
		}

		bool is_critical;
		int damage_point = BtlFunc.CalcDamagePoint(out is_critical, atk_object, this, hit_data);
		if (hit_data.damage_type == DAMAGE_TYPE.KAIHUKU && damage_point > 0)
		{
			damage_point = -damage_point;
		}
		btl_main.m_game_param.AddAttackDamage(atk_object, damage_point);

		int hp_old = m_param.hp;
		m_param.hp = SetHPDamage(hp_old, m_param.max_hp, damage_point);
		if (m_param.hp < 0)
		{
			m_param.hp = 0;
		}

		float dmg_cut = BtlFunc.CalcDamageCut(atk_object.m_obj_type, m_passive_param);
		RaiseDamaged(damage_point, GetDamageLabelType(atk_object, this, GetPlayerType(), damage_point, 1f, dmg_cut, is_critical), 6f);
		if (damage_point > 0 && hit_data.damage_eff != 0)
		{
			SetEffectPlay(hit_data.damage_eff, huki_rot_y, atk_object.IsNoTimeStop());
		}
		DamageHPDisp();

		if (atk_object.IsNoTimeStop())
		{
			btl_main.m_skill_manager.SetNoTimeStopHit();
		}

		if (m_param.hp <= 0)
		{
			m_last_atk_object = atk_object;
			SetDefeatText(atk_object);
			SetDead(DEAD_TIME);
			return;
		}

		if (hit_data.status_change != 0)
		{
			SetStatusChange(hit_data.status_change, atk_object);
		}
		if (hit_data.huki > 0f && !IsFly())
		{
			Vector3 offset = BtlFunc.CalcOffsetXZ(huki_rot_y, hit_data.huki);
			Vector3 pos = GetPosition();
			pos.x += offset.z;
			pos.z += offset.x;
			m_move_controller.SetPosition(pos, false);
			if (m_motion_data == null || m_motion_data.prio < BTL_MOTION_PRIO.DAMAGE_NORMAL)
			{
				SetNextMotion(BTL_MOTION.DAMAGE, true);
			}
		}
		if (attack_data.not_awake == 0)
		{
			if (m_boarding_wait) { SetFight(); }
			if (damage_point > 0 && IsCounter(atk_object, atk_type)) { m_tgt_object = atk_object; }
		}
	}

	/// <summary>
	/// Shows its HP bar after a hit; heroes choose their bar.
	/// </summary>
	public virtual void DamageHPDisp()
	{
		SetDispSprite(BtlFunc.GetHPGaugeType(m_pl_idx, false));
	}

	protected override void ChangeStatusHP(float add)
	{
		int value = (add < 0f) ? Mathf.FloorToInt(add) : Mathf.CeilToInt(add);
		if (value == 0)
		{
			return;
		}
		m_param.hp = Mathf.Clamp(m_param.hp + value, 0, m_param.max_hp);
		if (m_param.hp <= 0)
		{
			SetDead(DEAD_TIME);
		}
	}

	/// <summary>
	/// Falls: the dead motion, no more effects, and the dead event; the body goes after
	/// dead_timer seconds.
	/// </summary>
	public virtual void SetDead(float dead_timer)
	{
		if (m_dead)
		{
			return;
		}
		m_param.hp = 0;
		m_dead = true;
		m_dead_timer = Mathf.Max(dead_timer, 0.01f);
		m_tgt_object = null;
		if (m_move_cont_ground != null)
		{
			m_move_cont_ground.m_chara_path_finding.Release();
		}
		EndEffectPlayAll();
		StopStatusChangeEffect();
		m_motion = BTL_MOTION.NONE;
		ChangeMotion(BTL_MOTION.DEAD);

		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main != null && btl_main.m_sprite_manager != null)
		{
			btl_main.m_sprite_manager.ResetTargetMark(gameObject);
			btl_main.m_sprite_manager.ResetConditionTargetMark(gameObject);
		}
		if (eventDead != null)
		{
			eventDead();
		}
	}

	public void ForceDead()
	{
		m_param.hp = 0;
		SetDead(0f);
	}

	/// <summary>
	/// The battle is over: stops and plays the win or lose motion.
	/// </summary>
	public virtual void SetGameClear(bool win)
	{
		m_game_clear = true;
		if (IsLive())
		{
			SetForceMotion(win ? BTL_MOTION.WIN : BTL_MOTION.LOSE, false);
		}
	}

	public virtual void HitOcean() { }
	public virtual void Jump() { }
	public virtual void SetSkillCameraObject() { }

	//==========================================================================
	// ship cells

	/// <summary>
	/// The ship cell under it: player and ship index, cell and the deck height there.
	/// </summary>
	public bool CalcMyFootCellInfo(out int pl_idx, out int ship_idx, out int cell_idx, out float tgt_y)
	{
		return BtlTargetSearch.FindShipCell(GetPosition(), out pl_idx, out ship_idx, out cell_idx, out tgt_y);
	}

	/// <summary>
	/// The cell one step toward its move goal on the given ship, -1 when off the grid.
	/// </summary>
	public int CalcNextCell(int pl_idx, int ship_idx, int cell_idx)
	{
		Ship ship = BtlMain.GetBtlMain().GetShip(pl_idx, ship_idx);
		if (ship == null || ship.Grid == null)
		{
			return -1;
		}
		Vector3 goal = m_move_controller.GetTargetPos();
		Vector3 dir = goal - GetPosition();
		dir.y = 0f;
		if (dir.sqrMagnitude < 0.0001f)
		{
			return -1;
		}
		Vector3 ahead = GetPosition() + dir.normalized * ship.Grid.CellSize;
		int idx = ship.Grid.GetCellIndex(ahead);
		return (idx == cell_idx) ? -1 : idx;
	}

	public Vector3 GetShipCellCenterPosition(int pl_idx, int ship_idx, int cell_idx)
	{
		Ship ship = BtlMain.GetBtlMain().GetShip(pl_idx, ship_idx);
		return ship.Grid.GetCellCenter(cell_idx);
	}

	/// <summary>
	/// Pushes two characters apart when they overlap (flyers and walkers pass each other).
	/// </summary>
	public static void CharaCollision(CharaBase c1, CharaBase c2)
	{
		if (c1 == null || c2 == null || c1 == c2)
		{
			return;
		}
		if (!c1.IsLive() || !c2.IsLive() || c1.IsFly() != c2.IsFly())
		{
			return;
		}
		if (c1.m_boarding_wait && c2.m_boarding_wait)
		{
			return;
		}
		BtlFunc.CalcCharaCollision(c1, c2, 1f, 1f);
	}
}
