/*
 * Runs one battle ship as a Unity component built on ShipBase. Load creates its parts: path
 * finder, effects, sails, cannon manager, ship objects, teams, barracks, rigidbody, move
 * controller and colliders. Init resets state, places and turns the ship, and, for the attacking
 * side only, wires the move delegates and stop handlers. Exec runs once per frame: shake, ship
 * objects and cannons while alive, otherwise the sinking state machine. FixedExec applies
 * friction, movement and delayed pushes. The ship's hp is derived from its ship objects' hp, and
 * Load must run before Init because Init uses the components Load adds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleAI.Navigation;

public class Ship : ShipBase
{
	protected const int EFFECT_PLAY_STOCK_MAX = 10;	// stockするEffectraPlayの数
	/// <summary>
	/// Added to the player's initial direction in SetInitDir for enemy ships, so an initial
	/// direction of 0 becomes -180 and the two sides face each other.
	/// </summary>
	protected const float DEFFAULT_ENEMY_DIR = -180.0f;// 敵船のデフォルトの向いている方向.

	public BTL_SORTIE_LINE_TYPE m_current_line;	// 現在いるライン

	/// <summary>
	/// PlaySinkingAnimation picks one of these with a random index modulo the array length.
	/// </summary>
	protected static readonly string[] FULL_BROKEN_ANIMATION = new string[]{ "ship_full_broken", "ship_full_broken2", "ship_full_broken3" };
	protected const string HALF_BROKEN_ANIMATION = "ship_half_broken";

	/// <summary>
	/// Raised by MoveToTarget with the target position after the move controller has been started.
	/// </summary>
	public event Action<Vector3> eventMoveStart;
	/// <summary>
	/// Relays the move controller's stop event (see AddShipMoveController); attacking ships also
	/// hang their own handlers on it in RegistStopedEvent.
	/// </summary>
	public event Action eventStoped;
	public event Action eventDead;
	/// <summary>
	/// Raised at most once between two calls to MoveToTarget, because Clash ignores further calls
	/// while m_clashed is set.
	/// </summary>
	public event Action<Ship> eventClashed;

	/// <summary>
	/// Init registers the move delegates and stop handlers only when this is true.
	/// </summary>
	public bool IsAtkSide
	{
		get
		{
			return m_ship_manager.IsAtkSide;
		}
	}

	public PathGrid PathGrid
	{
		get
		{
			return Grid.PathGrid;
		}
	}

	// data
	[SerializeField] protected ShipParam m_param;
	[SerializeField] protected PassiveParam m_passive_param;

	// object
	[SerializeField] protected ShipObject[] m_ship_object;
	[SerializeField] protected ShipCannonManager m_ship_cannon_manager;
	[SerializeField] protected Barrack[] m_barrack;
	[SerializeField] protected Team[] m_team;

	// move
	[SerializeField] protected ShipMoveController m_ship_move;
	[SerializeField] protected ShipManager m_ship_manager;
	[SerializeField] protected Vector3 m_forward;
	[SerializeField] protected Vector3 m_stop_pos;

	// path find
	[SerializeField] protected PathFinder m_path_finder;
	
	// collider
	[SerializeField] protected TapCollider m_tap_collider;
	[SerializeField] protected ShipHitCollider m_hit_collider;

	// impact
	[SerializeField] protected float m_reserve_add_v_timer;		// 予約中の残り時間
	[SerializeField] protected Vector3 m_reserve_add_v;			// 船の影響を受けて加算される、方向XZベクトル
	/// <summary>
	/// These three are overwritten from the debug parameters at the start of every ExecShake, so
	/// their initial values only hold until the first shake step.
	/// </summary>
	private float m_shake_base_x = 0.01f;			// 船が揺れる強さのベース
	private float m_shake_base_z = 0.01f;
	private float m_shake_gensui = 0.9f;			// 船が揺れるのを減衰させる力

	private Vector3 m_shake_speed;			// 船が揺れる力
	/// <summary>
	/// Current tilt. ExecShake uses its z as the x rotation angle and its negated x as the z
	/// rotation angle.
	/// </summary>
	private Vector3 m_shake_now;

	// effect
	[SerializeField] protected EffectPlayController m_eff_play_controller;
	private Mast[] m_mast;

	// route
	private DrawLine m_route_line;

	// state
	[SerializeField] protected bool m_clashed;
	[SerializeField] protected bool m_transported;
	[SerializeField] protected bool m_spawned;
	[SerializeField] protected bool m_show_route;
	[SerializeField] protected bool m_has_weapon;
	[SerializeField] protected bool m_attack_range_on;

	// sinking
	[SerializeField] protected SHIP_SINKING_STATE m_sinking_state;
	private float m_sink_speed;

	[SerializeField] protected ShipClashPattern m_clash_pattern;

	/// <summary>
	/// Set true by Init and cleared after the first MoveToAnyLine that finds a target, so later
	/// STRAIGHT_TO_ANY_LINE moves go straight by distance.
	/// </summary>
	private bool m_can_move_to_any_line;
	/// <summary>
	/// A push ship that has already been stopped once is stopped again by every later clash (see
	/// Clash).
	/// </summary>
	private int m_stop_count;	// stopがかかった回数

	public BtlObject m_last_atk_object;		// the last atk which hit me
	public TargetGetData m_last_tgt_get_data;
	public Dictionary<int, CharaHero> AssignHeroes;

	/// <summary>
	/// Assigned only in RegistMoveDelegate, which Init calls only for the attacking side; Move and
	/// MoveReady invoke these directly.
	/// </summary>
	protected Action<Vector3> delgMove;				// 移動方法
	protected Action delgMoveReady;					// 移動準備

	public ShipObject[] GetShipObject()
	{
		return m_ship_object;
	}

	public ShipCannonManager GetShipCannonManager()
	{
		return m_ship_cannon_manager;
	}

	public Team[] GetTeam()
	{
		return m_team;
	}

	public Barrack[] GetBarrack()
	{
		return m_barrack;
	}

	public TapCollider TapCollider
	{
		get
		{
			return m_tap_collider;
		}
	}

	public Mast[] GetMast()
	{
		return m_mast;
	}

	public int GetShipObjectCount()
	{
		return m_ship_object.Length;
	}

	// ==============================================================
	//
	// SetUp
	//
	// ==============================================================
	public override void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data)
	{
		// The base Load runs first because every step below reads data it sets up, such as the
		// ship data, node transforms and grid.
		base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);

		m_param = new ShipParam();
		m_passive_param = new PassiveParam();
		AssignHeroes = new Dictionary<int, CharaHero>();

		m_ship_manager = my_player.m_ship_manager;

		m_last_tgt_get_data = new TargetGetData();

		m_clash_pattern = new ShipClashPattern(this);

		// LoadTeam must come before LoadBarrack, because the barrack array is sized by the team
		// count and barrack i is paired with team i. LoadShipObject must also come first, because
		// barracks can fall back to ship object transforms.
		SetupPathFinder();

		LoadEffectPlayController();
		LoadSail();
		LoadCannonManager();
		LoadShipObject();
		LoadTeam();
		LoadBarrack();

		AddRigidbody();
		AddShipMoveController();
		// Both colliders are created disabled; Init enables them once the ship has been placed.
		AddTapCollider();
		AddShipHitCollider();
	}

	// ==============================================================
	//
	// Init
	//
	// ==============================================================
	public override void Init()
	{
		base.Init();

		m_clashed = false;
		m_transported = false;

		m_reserve_add_v_timer = 0.0f;
		m_reserve_add_v = Vector3.zero;

		m_spawned = true;
		m_show_route = false;
		m_attack_range_on = false;

		m_shake_speed = Vector3.zero;
		m_shake_now = Vector3.zero;
		m_sink_speed = 0.0f;

		// Must be set before SetInitPos, because GetPartOffset scales by m_forward.x to find the
		// head.
		m_forward = m_ship_manager.Forward;	// 自分が一番最初に向けている方向

		m_can_move_to_any_line = true;
		m_stop_count = 0;

		m_current_line = m_cl_ship_data.sortie_line_type;

		m_sinking_state = SHIP_SINKING_STATE.NONE;

		// -----------------------------------------------
		// init
		// -----------------------------------------------
		m_eff_play_controller.Init();

		m_passive_param.Init();

		m_ship_move.Init();

		m_ship_cannon_manager.Init();
		// Ship objects are initialised before HasWeapon so that it reads each object's current
		// weapon flag.
		foreach(var obj in GetShipObject())
		{
			if(obj != null)
			{
				obj.Init(m_index);
			}
		}

		m_has_weapon = HasWeapon();

		// -----------------------------------------------
		// etc
		// -----------------------------------------------
		m_last_atk_object = null;

		SetInitPos();
		SetInitDir();
		// Runs after the sinking state has been reset to NONE; otherwise no wake effect would be
		// played.
		SwithWakeEffect();

		m_tap_collider.SetColliderEnabled(true);
		m_hit_collider.SetColliderEnabled(true);

		if(IsAtkSide)
		{
			RegistMoveDelegate();
			RegistStopedEvent();
		}
	}

	// ==============================================================
	//
	// Exec
	//
	// ==============================================================
	public override void Exec()
	{
		// An inactive or fully sunk ship runs nothing, not even its effects.
		if(gameObject.activeSelf == false)
		{
			return;
		}
		if(IsSinked() == true)
		{
			return;
		}

		if(IsSpawned() == true)
		{
			// A ship that is dead, or any ship in PRODUCT mode, takes the else branch. For a ship
			// that is still alive, ExecSinking's NONE case calls PlaySinking, which returns at
			// once, so it only updates its ship objects.
			if(IsLive() == true && BtlMain.GetBtlMain().m_mode != BATTLE_MODE.PRODUCT)
			{
				base.Exec();
				ExecShake();

				BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);
				foreach(var obj in GetShipObject())
				{
					if(obj != null)
					{
						obj.Exec();
					}
				}
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

				BtlFunc.PROFILE_START("SHIP CANNON", BtlFunc.PROFILE_LV_CLASS);
				m_ship_cannon_manager.Exec();
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
			}
			else
			{
				BtlFunc.PROFILE_START("SHIP SINKING", BtlFunc.PROFILE_LV_CLASS);
				ExecSinking();
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

				BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);
				foreach(var obj in GetShipObject())
				{
					if(obj != null)
					{
						obj.Exec();
					}
				}
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
			}
		}
			
		ExecEffect();
	}

	/// <summary>
	/// Friction is applied on every fixed step, even when the ship is dead. Movement and reserved
	/// pushes run only while alive and once the battle mode has reached STANDBY in the enum order.
	/// </summary>
	public void FixedExec()
	{
		BtlFunc.PROFILE_START("SHIP FRICTION_", 1);
		ExecFriction();
		BtlFunc.PROFILE_END(1);

		if(IsLive() == true && BtlMain.GetBtlMain().m_mode >= BATTLE_MODE.STANDBY)
		{
			BtlFunc.PROFILE_START("SHIP MOVE_", 1);
			ExecMove();
			BtlFunc.PROFILE_END(1);
			BtlFunc.PROFILE_START("SHIP ADD VELOCITY_", 1);
			ExecAddVelocity();
			BtlFunc.PROFILE_END(1);
		}
	}

	public void ExecEffect()
	{
		m_eff_play_controller.Exec();
	}

	/// <summary>
	/// m_param.hp is the sum set by SetupParam and then changed by ChangeHP, which clamps it at
	/// zero.
	/// </summary>
	public bool IsLive()
	{
		if(m_param.hp > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool IsSpawned()
	{
		return m_spawned;
	}

	public bool IsMove()
	{
		return m_ship_move.IsMove;
	}

	public bool IsStop()
	{
		return m_ship_move.IsStop;
	}

	public bool IsAtkForward(Vector3 dir)
	{
		return m_ship_manager.IsAtkForward(dir);
	}

	public bool CanAttackedByRam()
	{
		if(m_cl_ship_data.damaged_ram == 1)
		{
			return true;
		}
		return false;
	}

	public virtual bool IsAtkTarget()
	{
		return true;
	}

	/// <summary>
	/// True unless a subclass overrides IsMonster or IsFort to return true.
	/// </summary>
	public virtual bool IsShip()
	{
		return !IsMonster() && !IsFort();
	}

	public virtual bool IsMonster()
	{
		return false;
	}

	public virtual bool IsFort()
	{
		return false;
	}

	public virtual bool IsSPTreasureShip()
	{
		return false;
	}

	public virtual bool IsPlayingIntro()
	{
		return false;
	}

	public virtual void EndIntro()
	{
	}
	
	public virtual bool IsSinked()
	{
		return m_sinking_state == SHIP_SINKING_STATE.SINKED;
	}

	/// <summary>
	/// Without an animation component this returns false, so ExecSinking moves a SINKING ship to
	/// SINKED on the next frame.
	/// </summary>
	public virtual bool IsPlaySinking()
	{
		if(m_sinking_state == SHIP_SINKING_STATE.NONE)
		{
			return false;
		}

		if(m_model_ship.m_mdl.animation == null)
		{
			return false;
		}

		return m_model_ship.m_mdl.animation.isPlaying;
	}
	/// <summary>
	/// Max hp and hp are both sums over the ship objects. A ship starting with zero hp, for example
	/// after ApplyExpeditionData killed every object, is hidden and set straight to SINKED without
	/// the sinking animation. GoShip(true) forces its characters off.
	/// </summary>
	public virtual void SetupParam()
	{
		m_param.max_hp = CalcMaxHP();
		m_param.hp = CalcHP();

		if(IsLive() == false)
		{
			gameObject.SetActive(false);
			StopEffect(m_cl_level_data.eff_move_wake);
			StopEffect(m_cl_level_data.eff_stop_wake);
			m_sinking_state = SHIP_SINKING_STATE.SINKED;

			if(BtlFunc.IsPlayer(m_pl_idx))
			{
				BtlUI.Instance.shipSelector.SetShipDead(m_index);
			}

			// Force remove chara
			foreach(var brk in m_barrack)
			{
				brk.GoShip(true);
			}
		}
	}

	public virtual void ResetData()
	{
		for(int i = 0; i < GetShipObjectCount(); ++i)
		{
			if(m_ship_object[i] != null)
			{
				m_ship_object[i].Init(m_index);
			}
		}
		m_ship_cannon_manager.ResetData();
	}

	public virtual Vector3 GetHeadPosition()
	{
		return GetPartPosition(SHIP_PART_TYPE.Head);
	}

	/// <summary>
	/// Adds the offset of each listed part to the ship position. Head plus Left gives a front
	/// corner; passing no parts returns the ship position itself.
	/// </summary>
	public Vector3 GetPartPosition(params SHIP_PART_TYPE[] part_types)
	{
		Vector3 pos = GetShipPosition();
		foreach(var part_type in part_types)
		{
			pos += GetPartOffset(part_type);
		}
		return pos;
	}

	/// <summary>
	/// Offsets run only along the world x and z axes and scale with m_forward.x, so they assume the
	/// ship faces along x. Example: m_forward.x = 1 and collider extents.x = 10 give Head x = +10
	/// and Tail x = -10; a ship facing -x gets the signs reversed.
	/// </summary>
	public virtual Vector3 GetPartOffset(SHIP_PART_TYPE part_type)
	{
		Vector3 offset = Vector3.zero;
		Vector3 half_size = m_tap_collider.Bounds.extents;
		switch(part_type)
		{
		case SHIP_PART_TYPE.Head: offset.x = +m_forward.x * half_size.x; break;
		case SHIP_PART_TYPE.Middle: break;
		case SHIP_PART_TYPE.Tail: offset.x = -m_forward.x * half_size.x; break;
		case SHIP_PART_TYPE.Left: offset.z = +m_forward.x * half_size.z; break;
		case SHIP_PART_TYPE.Right: offset.z = -m_forward.x * half_size.z; break;
		}
		return offset;
	}

	public void SetChara()
	{
		foreach(var brk in m_barrack)
		{
			if(brk != null)
			{
				brk.SpawnSoldierAll();
			}
		}
	}

	public int CalcMaxHP()
	{
		return CalcHP(calc_max_hp: true);
	}

	/// <summary>
	/// Skips null slots and objects whose no_hp flag is non-zero. Example: objects with hp 100 and
	/// 50 plus one no_hp object with 30 give 150.
	/// </summary>
	public int CalcHP(bool calc_max_hp = false)
	{
		int hp = 0; 
		for(int i = 0; i < GetShipObjectCount(); ++i)
		{
			var ship_object = m_ship_object[i];
			if(ship_object && ship_object.m_cl_ship_obj_data.no_hp == 0)	// 設備だけ存在させたいときは no_hp == 0にする
			{
				int add = calc_max_hp == false ? ship_object.m_param.hp : ship_object.m_param.max_hp;
				hp += add;
			}
		}
		return hp;
	}

	public float GetHPRate()
	{
		// Returns 0 rather than dividing by a zero max hp.
		if(m_param.max_hp == 0)
		{
			return 0.0f;
		}
		return (float)m_param.hp / (float)m_param.max_hp;
	}

	public void ChangeHP(int add)
	{
		// Once hp is 0, further changes are ignored, so the defeat record and the cannon reward
		// happen only once per ship.
		if(m_param.hp <= 0)
		{
			return;
		}

		m_param.hp += add;

		if(m_param.hp <= 0)
		{
			m_param.hp = 0;

			// 船の撃破記録

			if(BtlFunc.IsEnemy(m_pl_idx))
			{
				// 対プレイヤーは撃破カウントしない
				if(IsSPTreasureShip())
				{
					// SPお宝船は撃墜数のカウントから除外する 
				}
				else
				{
					BtlMain.GetBtlMain().m_game_param.AddDefeatShip(m_ship_id, m_level);
				}
				BtlUI.Instance.shipCommand.AddBullet(BtlDef.SHIP_DEFEAT_RECOVER_CANNON, this.GetShipPosition());
			}
		}

		// count hit
		BtlMain.GetBtlMain().m_game_param.ChangeHP(m_pl_idx, add);
	}

	public void DebugDamage()
	{
		if(m_param.hp > 0)
		{
			// Deals 20% of max hp, truncated; for example max 1000 gives -200.
			ChangeHP((int)(-m_param.max_hp * 0.2f));
		}
	}

	public void DebugDead()
	{
		if(m_param.hp > 0)
		{
			// Sets hp directly, bypassing ChangeHP, so no defeat record or cannon reward is made.
			// Each live object is then zeroed and killed.
			m_param.hp = 0;

			foreach(var obj in m_ship_object)
			{
				if(obj.IsLive() == true)
				{
					obj.m_param.hp = 0;
					obj.Dead(null);
				}
			}
		}

	}

	public void SetPassiveEffect()
	{
		foreach(var obj in m_ship_object)
		{
			obj.SetPassiveEffect();
		}
	}

	public void ApplyPassiveEffect_HP()
	{
		foreach(var obj in m_ship_object)
		{
			obj.ApplyPassiveEffect_HP();
		}
	}

	// 遠征データの反映
	public void ApplyExpeditionData()
	{
		// The saved expedition state is looked up by this ship's key, in the player or enemy table
		// depending on which side the ship is on.
		var start_data = BtlMain.GetBtlMain().m_start_data;
		var ship_key = this.m_ship_all_data.key;
		Dictionary<long, SvExpeditionSaveShip> _expedition_ship = null;
		if(BtlFunc.IsPlayer(m_pl_idx))
		{
			_expedition_ship = start_data.expedition_my_ship;
		}
		else
		{
			_expedition_ship = start_data.expedition_enemy_ship;
		}
		if(_expedition_ship != null && _expedition_ship != null && _expedition_ship.ContainsKey(ship_key))
		{
			var exp_ship = _expedition_ship[ship_key];

			bool is_ship_dead = ShipUtil.IsDeadInExpedition(exp_ship);
			var basic_hp = exp_ship.basic_facility_hp;
			var add_hp = exp_ship.add_facility_hp;
			var basic_miss_count = 0;
			var add_miss_count = 0;
			// Hp arrays are consumed in ship object order, one per kind: the n-th basic facility
			// takes basic_hp[n] and the n-th added object takes add_hp[n]. Objects past the end of
			// an array keep their current hp. The ship's own hp is not recomputed here.
			foreach(var ship_object in m_ship_object)
			{
				if(is_ship_dead)
				{
					ship_object.m_param.hp = 0;
				}
				else
				{
					if(ship_object.IsBasicFacility)
					{
						if(basic_hp != null && basic_hp.Length > basic_miss_count) 
						{
							ship_object.m_param.hp = basic_hp[basic_miss_count];
							basic_miss_count++;
						}
					}
					else
					{
						if(add_hp != null && add_hp.Length > add_miss_count) 
						{
							ship_object.m_param.hp = add_hp[add_miss_count];
							add_miss_count++;
						}
					}
				}

				// Dead objects are hidden and their path grid cells are refreshed.
				if(ship_object.IsLive() == false)
				{
					ship_object.SwitchModelActive(false);
					ship_object.UpdatePathGrid();
				}
			}
		}
		return;
	}

	// 船を揺らす
	public void SetVeloShakePosPow(Vector3 hit_pos, float yure_pow)
	{
		if(BtlDebugParam.DBGPRM.DEBUG_YURE)
		{
			yure_pow = BtlDebugParam.DBGPRM.DEBUG_YURE_POW;
		}

		Vector3 ship_pos = GetShipPosition();
		float axis_x = hit_pos.x - ship_pos.x;
		float axis_z = hit_pos.z - ship_pos.z;
		float rot_y  = this.GetShipRotY();

		Vector3 dir = Vector3.zero;
		// Turns the hit offset into the ship's local x/z frame using the ship's Y rotation.
		BtlFunc.AffineTransformation(ref dir.x, ref dir.z, axis_x, axis_z, rot_y);

		Vector3 size = m_tap_collider.Bounds.size;
		
		float dis = dir.x * dir.x + dir.z * dir.z;
		// ratio compares the hit's squared local distance with the squared half-diagonal of the
		// tap collider, so it is 0 at the centre and 1 at a corner.
		float max = Mathf.Pow(size.x / 2.0f, 2.0f) + Mathf.Pow(size.z / 2.0f, 2.0f);
		float ratio = dis / max;
		
		float base_rate = 0.3f;
		// Gives a weight from 0.3 at the centre line up to 1.0 at the hull edge. Example: size.x =
		// 20 and a hit 10 units out along local x give xp = 0.3 + 0.7 × 1 = 1.0.
		float xp = base_rate + (1.0f - base_rate) * (Mathf.Abs(dir.x) / (size.x / 2.0f));
		float zp = base_rate + (1.0f - base_rate) * (Mathf.Abs(dir.z) / (size.z / 2.0f));

		// Normalised only after dis, xp and zp have used its length, so the shake direction is a
		// unit vector scaled by power and the edge weight.
		dir.Normalize();
		m_shake_speed.x = dir.x * yure_pow * xp;
		m_shake_speed.z = dir.z * yure_pow * zp;

		float sink = BtlDebugParam.DBGPRM.DEBUG_SINK_POWER;
		// The sink impulse is strongest for hits at the centre and falls to zero at the corners.
		m_sink_speed = yure_pow * sink * (1.0f - ratio);
	}

	// 能力によって反動を操作する
	public void SetOsiPow(float rot_y, float osi)
	{
		if(m_cl_ship_data.knock_back_off == 1)
		{
			return;
		}

		// Sin for x and cos for z, so rot_y 0 pushes along +z and rot_y 90 along +x; the push is
		// then scaled by osi and applied after 0.01 seconds through the reserve.
		float axis_x = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float axis_z = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));

		Vector3 dir = Vector3.zero; 
		dir.Set(axis_x, 0.0f, axis_z);

		dir *= osi;

		AddVelocityReserve(dir, 0.01f);
	}

	public void SetVeloShake(float svx, float svz)
	{
		m_shake_speed.x = svx;
		m_shake_speed.z = svz;
	}
	
	public void AddVelocityReserve(Vector3 add_v, float wait_time)
	{
		// Overwrites any pending reserve, so only the latest push is delivered.
		m_reserve_add_v = add_v;
		m_reserve_add_v_timer = wait_time;
	}

	public void AddVelocity(Vector3 add_v)
	{
		m_ship_move.AddVelocity(add_v);
	}
	
	public void ShowAttackRange()
	{
		// Toggles the display. Hiding clears all pooled range circles for this ship's index at
		// once.
		m_attack_range_on = !m_attack_range_on;

		if(m_attack_range_on)
		{
			foreach(var obj in m_ship_object)
			{
				obj.ShowAttackRange();
			}
			// 大砲の攻撃有効範囲
			m_ship_cannon_manager.ShowAttackRange();
		}
		else
		{
			AttackRangePool.HideAttackRangeCircle(m_index);
		}
	}

	// their objects and hero && cannon， 攻撃可能か？
	public bool HasAttackableShipObject(bool check_cannon = true)
	{
		if(check_cannon)
		{
			if(m_ship_cannon_manager.GetShotRemain() > 0)
			{
				return true; 
			}
		}

		// m_has_weapon, cached in Init, lets a ship with no armed object skip the loop; otherwise
		// any live armed object counts.
		if(m_has_weapon)
		{
			foreach(var obj in GetShipObject())
			{
				if(obj.IsLive() && 
					obj.m_has_weapon)
				{
					return true;
				}
			}
		}

		return false; 
	}

	public void SetSkillAttack(int ship_skill_attack_idx ,bool is_no_time_stop)
	{
		// Only the first live basic facility receives the skill.
		for(int i = 0; i < GetShipObjectCount(); ++i)
		{
			var ship_object = m_ship_object[i];
			if(ship_object && (ship_object.IsLive()) && (ship_object.IsBasicFacility))
			{
				ship_object.SetSkillAttack(ship_skill_attack_idx ,is_no_time_stop);
				return ;
			}
		}
	}
	
	public void PlayHeroVoice()
	{
		// Only ship index 0 plays a voice, and only for an assigned hero whose own index is 0.
		if(m_index != 0)
		{
			return;	// 自船以外はスルー
		}

		foreach(var hero in AssignHeroes.Values)
		{
			if(hero != null && hero.m_index == 0)
			{
				HeroUtil.PlayHeroVoice(hero.m_hero_id, HERO_VOICE_ID.BATTLE_SHIP_START);
			}
		}
	}
	
	public int GetTeamMemberTotal()
	{
		int total = 0;
		if(m_team != null)
		{
			// With TEST_CREW_ON this counts crew members; otherwise it counts teams.
			if(BtlDef.TEST_CREW_ON)
			{
				foreach(var team in m_team)
				{
					total += team.Member.Length;
				}
			}
			else
			{
				total += m_team.Length;
			}
		}
		return total;
	}
	
	public void Clash(Ship opposite_ship)
	{
		// Clash runs once per move; MoveToTarget clears m_clashed again.
		if(m_clashed == false)
		{
			if(eventClashed != null)
			{
				eventClashed(opposite_ship);
			}

			if(IsAtkSide)
			{
				// Returning here leaves m_clashed false, so a later clash with a live ship in the
				// same move is still handled.
				if(opposite_ship.IsLive() == false)
				{
					return;
				}

				bool stop_flg = false;
			
				// Stops if the ship data says to stop on hitting an enemy. A push ship also stops
				// when it has been stopped before, or when the opposing ship has push_block set.
				stop_flg = m_cl_ship_data.stop_hit_enemy_ship == 1;
				if(m_cl_ship_data.push == 1)
				{
					stop_flg |= (m_stop_count > 0);
					stop_flg |= opposite_ship.m_cl_ship_data.push_block == 1;
				}	

				// 敵か体当たり船衝突した瞬間に、停止と揺れを強める
				if(stop_flg)
				{
					Stop();
					SeManager.PlaySE("BTL_24");
					SetVeloShake(0.1f, 0.1f);
				}

				EndTransport();
			}
			
			m_clashed = true;
		}
	}
	
	public void SetClashTargetShip(Ship m_tgt_ship)
	{
		m_ship_move.m_clash_tgt_ship = m_tgt_ship;
	}

	public Ship GetClashTargetShip()
	{
		return m_ship_move.m_clash_tgt_ship;
	}
	
	public void Stop()
	{
		m_ship_move.Stop();
	}
	
	public void Freeze()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	
	public void EndTransport()
	{
		m_transported = true;
	}

	// move
	public void ClearClashPattern()
	{
		m_clash_pattern.Clear();
	}

	public void AddClashEnemy(int en_ship_index, Vector3 en_ship_pos)
	{
		m_clash_pattern.AddEnemy(en_ship_index, en_ship_pos);
	}

	public void CalcClashPattern()
	{
		m_clash_pattern.Calc();
	}
	
	public Vector3 GetClashPostion(int en_ship_index)
	{
		return m_clash_pattern.GetClashPostion(en_ship_index);
	}

	/// <summary>
	/// Starts the move and then sends every barrack off the ship.
	/// </summary>
	public void MoveStart(Vector3 dist, bool relase_chara_ai_stop = false)
	{
		Move(dist);

		foreach(var brk in m_barrack)
		{
			// 船から出て行かせるのを開始
			brk.GoShip(relase_chara_ai_stop);
		}
	}

	public void MoveReady()
	{
		// お宝船に絡んでくるのを物理的に防ぐため、
		//乗り込む前に AIを停止して無効にする
		//ここでは BoardingAIを止める
		delgMoveReady();
	}

	public void Move(Vector3 dist)
	{
		delgMove(dist);
	}

	// move move move
	public void MoveToDistance(Vector3 dist)
	{
		Vector3 pos = GetHeadPosition() + dist;
		MoveToTarget(pos);
	}

	/// <summary>
	/// Ignores dist and heads for the slot the clash target's pattern gives this ship's index;
	/// nothing happens unless MoveReady has already set a clash target.
	/// </summary>
	private void MoveToNearestShip(Vector3 dist)
	{
		var clash_tgt_ship = this.GetClashTargetShip();
		if(clash_tgt_ship == null)
		{
			return;
		}
		MoveToTarget(clash_tgt_ship.GetClashPostion(m_index));
	}

	private void MoveReayToNearestShip()
	{
		if(m_cl_ship_data.move_type != SHIP_MOVE_TYPE.NEAREST_SHIP)
		{
			return;
		}
			
		// Picks the enemy ship nearest by front line to this ship's head and registers this ship
		// as an attacker in that ship's clash pattern.
		var clash_tgt_ship = m_en_player.m_ship_manager.GetNearestShipByFrontLine(GetHeadPosition());
		if(clash_tgt_ship == null)
		{
			return;
		}

		clash_tgt_ship.AddClashEnemy(m_index, GetShipPosition());
		SetClashTargetShip(clash_tgt_ship);
	}

	private void MoveToAnyLine(BTL_SORTIE_LINE_TYPE move_to_line)
	{
		// 相手の最前線の船を取得する
		Ship clash_tgt_ship = m_en_player.m_ship_manager.GetNearestShipByAnyLine(GetHeadPosition(), move_to_line);
		if(clash_tgt_ship == null)
		{
			return;
		}
		// 相手の最前線の船にぶつけるために、自分が移動しないといけない距離を求める
		Vector3 pos_in_line = m_en_player.m_ship_manager.CalcPosOnForwardLine(clash_tgt_ship.GetHeadPosition());
		Vector3 able_move_dist = pos_in_line - m_my_player.m_ship_manager.CalcMyFrontLine();

		Vector3 pos = GetHeadPosition() + able_move_dist;
		MoveToTarget(pos);

		m_can_move_to_any_line = false;

	}

	/// <summary>
	/// True when the limit line lies behind the head in this side's attack direction.
	/// </summary>
	bool IsOverByLimitLine(Vector3 limit_line)
	{
		Vector3 dir = limit_line - GetHeadPosition();
		return (IsAtkForward(dir) == false);
	}

	/// <summary>
	/// Marks a range_w by range_h block of cells centred on pos. Example: 10 columns, centre index
	/// 55, a 3×3 range gives start 55 - 1 - 10 = 44 and sets cells 44 to 46, 54 to 56 and 64 to 66.
	/// </summary>
	public void UpdatePathGridSolidity(Vector3 pos, int range_w, int range_h, bool is_solid = false)
	{
		if(range_w < 1 || range_h < 1)
		{
			return;
		}
		// 船のグリッドがない場合は木フォームのグリッドになるため
		// Sizeが1：1は木フォーム用のデータだと判断する.
		if(Grid.CellCount == 1)
		{
			return;
		}

		if(PathGrid != null)
		{
			// Positions off the grid give -1; the update is then abandoned with a debug warning
			// and break.
			var center_index = Grid.GetCellIndex(pos);
			if(center_index == -1)
			{
				BtlFunc.DEBUG_WARNING(string.Format("UpdatePathGridSolidity is Failed. ship_id:{0} lv:{1}", m_ship_id, m_level));
				BtlFunc.DEBUG_BREAK();
				return;
			}
			var delta_x = Mathf.FloorToInt(range_w * 0.5f);
			var delta_z = Mathf.FloorToInt(range_h * 0.5f);	
			var c = Grid.ColumnCount;

			var start_index = center_index - delta_x - delta_z * c;

			for(int h = 0; h < range_h; ++h)
			{
				for(int w = 0; w < range_w; ++w)
				{
					int index = start_index + h * c + w;
					PathGrid.SetSolidity(index, is_solid);
				}
			}
		}
	}

	public Vector3 ConvertBtlWorldToPathFind(Vector3 pos)
	{
		Vector3 p = m_grid.ConvertToNoTilt(pos);
		// 現在のnavigationのOrigin 木が回転（傾きも含む)や移動等でPathFinder.Originが変更されても対応する
		return m_path_finder.transform.position + p;
	}

	/// <summary>
	/// Reverses ConvertBtlWorldToPathFind: removes the path finder's origin, rotates by the grid's
	/// base Y rotation and adds the grid origin.
	/// </summary>
	public Vector3 ConvertPathFindToBtlWorld(Vector3 pos)
	{
		Vector3 p = pos - m_path_finder.transform.position;
		float base_rot =  m_grid.GetGridBaseRotY();
		float sin =  Mathf.Sin(BtlFunc.DEGtoRAD(base_rot));
		float cos =  Mathf.Cos(BtlFunc.DEGtoRAD(base_rot));
		Vector3 point = m_grid.Origin; 
		point.x += (p.z * sin + p.x * cos);
		point.z += (p.z * cos - p.x * sin);
		return point;
	}

	/// <summary>
	/// Returns the nearest live enemy whose direction from this ship lies within 5 degrees of world
	/// +x, whatever way this ship faces. Example: an enemy offset by (100, 0, 5) is at about 2.9
	/// degrees and qualifies.
	/// </summary>
	public Ship GetForwardEnemy()
	{
		Ship ene = null; 
		foreach(var act in m_en_player.m_ship)
		{
			if(act.IsLive())
			{
				Vector3 dir = act.GetShipPosition() - GetShipPosition();
				float rad = Mathf.Atan2(dir.z, dir.x);
				float deg = BtlFunc.RADtoDEG(rad);

				const float max_range_deg = 5.0f; 

				if(BtlFunc.BtlAbsF(deg) < max_range_deg)
				{
					if(ene == null)
					{
						ene = act; 
					}
					else if((ene.GetShipPosition() - GetShipPosition()).sqrMagnitude > dir.sqrMagnitude)
					{
						ene = act; 
					}
				}
			}
		}
		return ene;
	}

	// route
	public void ShowRouteLine()
	{
		// Does nothing once the ship has spawned.
		if(IsSpawned())
		{
			return;
		}
		m_show_route = true;
	}

	public void HideRouteLine()
	{
		m_route_line.Hide();
		m_show_route = false;
	}

	protected virtual void SetupPathFinder()
	{
		m_path_finder = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinder(m_pl_idx, m_index);		

		m_path_finder.Setup(m_grid);
	}
	
	protected virtual void LoadEffectPlayController()
	{
		m_eff_play_controller = new EffectPlayController();
		m_eff_play_controller.Load(EFFECT_PLAY_STOCK_MAX);
	}
	
	protected virtual void LoadSail()
	{
		// Only the first three mast nodes are checked, and each one present gets a Sail with the
		// ship data's transparency range.
		for(int i = 0; i < 3; ++i)
		{
			var node_trans = m_mast_node_trans [i];
			if(node_trans != null)
			{
				var col = node_trans.gameObject.AddComponent<Sail>();
				col.m_transparent_start = m_cl_ship_data.sail_transparent_start;
				col.m_transparent_end = m_cl_ship_data.sail_transparent_end;
			}
		}
	}

	protected virtual ShipObject LoadShipObjectBasic(GameObject add_obj)
	{
		return add_obj.AddComponent<ShipObjectBasic>();
	}

	protected virtual ShipObject LoadShipObjectAdd(GameObject add_obj)
	{
		return add_obj.AddComponent<ShipObject>();
	}

	/// <summary>
	/// manager_index numbers objects consecutively across basic and added objects. Every object
	/// placed also marks its grid cells as solid.
	/// </summary>
	protected virtual void LoadShipObject()
	{
		int manager_index = 0;
		var ship_objs = new List<ShipObject>();
		// basic
		for(int i = 0; i < 5; ++i)
		{
			Transform node_trans = m_base_obj_node_trans[i];
			if(node_trans == null)
			{
				//installation01を忘れるなよ!!
				continue;
			}

			int obj_id = m_cl_level_data.base_obj[i];
			if(obj_id <= 0)
			{
				//継ぎ足される資源オブジェクトを置け
				continue;
			}
			var ship_object = LoadShipObjectBasic(node_trans.gameObject) ;
			ship_object.Load(this, obj_id, m_pl_idx, manager_index, -1, -1, m_level);

			ship_objs.Add(ship_object);

			manager_index++;
			
			int grid_w = ship_object.GetGridRangeWidth(), grid_h = ship_object.GetGridRangeHeight();
			UpdatePathGridSolidity(ship_object.GetPosition(), grid_w, grid_h, is_solid:true);
		}
		// 基礎へ個室を追加によって継ぎ足された資源船
		{
			var add_objdata = m_ship_all_data.objdata;

			if(add_objdata != null)
			{
				int ram_count = 0;
				for(int index = 0; index < add_objdata.Length; ++index)
				{
					if(add_objdata[index] == null)
					{
						continue;
					}

					int obj_id = add_objdata[index].obj_id;

					if(obj_id <= 0)
					{
						//継ぎ足される資源オブジェクトを置け
						continue;
					}

					// Ram entries don't use ship object nodes, so the node index is shifted back
					// by the rams seen so far. Example: entries 0 (ram), 1 and 2 use ram node 0,
					// then object nodes 0 and 1.
					int node_index = add_objdata[index].index - ram_count;
					bool is_ram = ShipObject.IsRam(obj_id);

					Transform node_trans;
					if(is_ram)
					{
						if(m_ram_node_trans.Length > ram_count)
						{
							node_trans = m_ram_node_trans[ram_count];
							ram_count++;
						}
						else
						{
							Debug.LogWarning(string.Format("衝角があるのに,衝角用ノードが存在しません. ship_id:{0} ship_mdl_name:{1}", m_ship_id, m_cl_level_data.base_mdl));
							Debug.Break();
							node_trans = m_ship_obj_node_trans[node_index];
						}
					}
					else
					{
						node_trans = m_ship_obj_node_trans[node_index];
					}

					if(node_trans != null)
					{
						ShipObject ship_object = null;
						// A ram is attached directly to its node, while other objects get a new
						// GameObject that is parented under the node and zeroed below.
						if(is_ram)
						{
							ship_object = node_trans.gameObject.AddComponent<ShipObject>();
						}
						else
						{
							var add_obj = new GameObject("ShipObject");
							ship_object = LoadShipObjectAdd(add_obj);
						}
						ship_object.Load(this, obj_id, m_pl_idx, manager_index, -1, -1, add_objdata[index].level, add_objdata[index].hp, add_objdata[index].atk);

						if(is_ram == false)
						{
							ship_object.transform.parent = node_trans;
							ship_object.transform.localPosition = Vector3.zero;
							ship_object.transform.localRotation = Quaternion.identity;
						}

						ship_objs.Add(ship_object);
						manager_index++;

						int grid_w = ship_object.GetGridRangeWidth(), grid_h = ship_object.GetGridRangeHeight();
						UpdatePathGridSolidity(ship_object.GetPosition(), grid_w, grid_h, is_solid:true);
					}
				}
			}
		}

		m_ship_object = ship_objs.ToArray();
	}
	
	protected virtual void LoadTeam()
	{
		var team_objs = m_ship_all_data.soldiers;
		// One team per soldiers entry in the ship data.
		m_team = new Team[team_objs.Length];

		for(int i = 0; i < m_team.Length; ++i)
		{
			m_team[i] = new Team();
			m_team[i].Setup(i, m_index, team_objs[i]);
		}
	}
	
	protected virtual void LoadBarrack()
	{
		m_barrack = new Barrack[m_team.Length];
		for(int i = 0; i < m_barrack.Length; ++i)
		{
			Transform node_trans = null;


			// The node is chosen in order: the hero node with the same index, then the first
			// BARRACK facility object without a Barrack, then any object without one. If none is
			// found, the entry stays null.
			if(i < m_hero_node_trans.Length)
			{
				node_trans = m_hero_node_trans[i];
			}

			if(node_trans == null)
			{
				foreach(var add in GetShipObject())
				{
					if((add.m_cl_ship_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.BARRACK) && (add.GetComponent<Barrack>() == null))
					{
						node_trans = add.transform;
						break;
					}
				}
			}

			if(node_trans == null)
			{
				foreach(var add in GetShipObject())
				{
					if(add.GetComponent<Barrack>() == null)
					{
						node_trans = add.transform;
						break;
					}
				}
			}

			if(node_trans != null)
			{
				this.m_barrack[i] = node_trans.gameObject.AddComponent<Barrack>();
				this.m_barrack[i].Load(i, this, this.m_team[i]);
			}
		}
	}
	
	protected virtual void LoadCannonManager()
	{
		m_ship_cannon_manager = gameObject.AddComponent<ShipCannonManager>();
		m_ship_cannon_manager.Load(this, m_cl_level_data.cannon, m_cannon_node_trans);
	}
	
	/// <summary>
	/// Gravity is off and only X/Z position and Y rotation are free, so physics moves the ship on
	/// the water plane; Freeze later locks every axis.
	/// </summary>
	protected virtual void AddRigidbody()
	{
		this.gameObject.AddComponent<Rigidbody>();
		this.rigidbody.useGravity = false;
		this.rigidbody.mass = m_sv_ship_data.mass;
		this.rigidbody.drag = 0.1f;
		this.rigidbody.angularDrag = 0.1f;
		this.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		this.rigidbody.constraints = RigidbodyConstraints.FreezeAll & ~(
			RigidbodyConstraints.FreezePositionX | 
			RigidbodyConstraints.FreezePositionZ |
			RigidbodyConstraints.FreezeRotationY);
	}

	/// <summary>
	/// The tap collider is a child of the model on layer 9 and starts disabled until Init.
	/// </summary>
	protected virtual void AddTapCollider()
	{
		Vector3 part_pos = GetCenterPos();

		var obj = new GameObject("ship_col");
		obj.transform.parent = m_model_ship.m_mdl.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.layer = 9;
		m_tap_collider = obj.AddComponent<ShipTapCollider>();
		m_tap_collider.SetOwner(this);
		m_tap_collider.CreateCollider(part_pos);
		m_tap_collider.SetColliderEnabled(false);
	}
	
	protected virtual void AddShipHitCollider()
	{
		m_hit_collider = gameObject.AddComponent<ShipHitCollider>();
		m_hit_collider.SetOwnerShip(this);
		m_hit_collider.CreateCollider(GetCenterPos());
		m_hit_collider.SetColliderEnabled(false);
	}
	
	protected virtual void AddShipMoveController()
	{
		this.m_ship_move = gameObject.AddComponent<ShipMoveController>();
		this.m_ship_move.Load();
		// Forwards the controller's stop to this ship's eventStoped, so the handlers from
		// RegistStopedEvent run.
		this.m_ship_move.eventStoped += () => 
		{
			if(eventStoped != null)
			{
				eventStoped();
			}
		};
		this.m_ship_move.SetAccelration(m_sv_ship_data.speed);
	}

	protected virtual Vector3 GetCenterPos()
	{
		return m_grid_center_node.position;
	}
	
	protected virtual void SetInitPos()
	{
		if(m_my_player != null)
		{
			Vector3 pos = Vector3.zero;

			// The line position is where the head belongs, so the head offset is subtracted to get
			// the pivot. Otherwise the sortie UI offsets pos_x and pos_y are added to x and z.
			if(BtlDef.TEST_FORCE_SHIPFORM)
			{
				pos = m_my_player.m_line_manager.GetLinePos(m_cl_ship_data.sortie_line_type, m_forward);

				// ラインの位置では船の先頭の位置なのでグリッドの位置へ調整する
				pos -= GetPartOffset(SHIP_PART_TYPE.Head);
			}
			else
			{
				pos = m_my_player.InitPos();

				// Set sortie ui pos
				pos.x += m_ship_all_data.pos_x;
				pos.z += m_ship_all_data.pos_y;
			}

			this.transform.position = pos;
			// KeepStopPos pulls the ship back toward this position while it is stopped.
			m_stop_pos = pos;
		}
	}
	
	protected virtual void SetInitDir()
	{
		if(m_my_player != null)
		{
			float rot = m_my_player.InitDir();
			if(BtlFunc.IsEnemy(m_pl_idx) == true)
			{
				rot += DEFFAULT_ENEMY_DIR;
			}
			
			this.SetRotation(rot);
		}
	}
	
	// ==============================================================
	//
	// sinking
	//
	// ==============================================================
	protected virtual void PlaySinking()
	{
		if(IsLive())
		{
			return;
		}

		m_tap_collider.SetColliderEnabled(false);
		m_hit_collider.SetColliderEnabled(false);

		StopEffect(m_cl_level_data.eff_move_wake);
		StopEffect(m_cl_level_data.eff_stop_wake);

		PlaySinkingAnimation();
		PlayEffect(m_cl_ship_data.eff_full_broken, 0.0f, m_model_ship.m_mdl.transform, 1.0f);

		foreach (var sp_obj in GetShipObject())
		{
			BtlMain.GetBtlMain().m_fly_manager.CancelWaitFlyObject(sp_obj);
			sp_obj.EndEffectPlayAll();
		}
		Dead();

		m_sinking_state = SHIP_SINKING_STATE.SINKING;
	}

	protected virtual void PlaySinkingAnimation()
	{
		// 勝ち確定
		if(ShipUtil.IsMotherShip(m_ship_id))
		{
			BtlMain.GetBtlMain().m_btl_camera.SetCameraAnimation(BTL_CAM_MOT_ID.CAMERA_FULL_BROKEN);
		}

		int random = BtlFunc.BTL_RAND_I() % FULL_BROKEN_ANIMATION.Length;
		string animation = FULL_BROKEN_ANIMATION[random];

		if(m_model_ship.m_mdl.animation != null)
		{
			m_model_ship.m_mdl.animation.Play(animation);
		}

		SeManager.PlaySE("BTL_23");
	}
	
	protected virtual void Dead()
	{
		// Shows the defeat text and updates the player's ship selector. For an enemy mother ship
		// it records the mast as destroyed. It then raises eventDead and clears this ship's target
		// mark.
		BtlUI.Instance.defeatInfo.SetDefeatTextShip(m_last_atk_object, this);
		if(BtlFunc.IsPlayer(m_pl_idx))
		{
			BtlUI.Instance.shipSelector.SetShipDead(m_index);
		}
		else if(m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MOTHER)
		{
			BtlMain.GetBtlMain().m_game_param.DestroyMast(this.m_pl_idx);
		}
		if(eventDead != null)
		{
			eventDead();
		}

		BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark(this.gameObject);
	}

	// ==============================================================
	//
	// Exec系
	//
	// ==============================================================
	protected virtual void ExecSinking()
	{
		switch(m_sinking_state)
		{
		case SHIP_SINKING_STATE.NONE:

			PlaySinking();

			break;
		case SHIP_SINKING_STATE.SINKING:

			if(IsPlaySinking() == false)
			{
				Stop();
				this.gameObject.SetActive(false);

				m_sinking_state = SHIP_SINKING_STATE.SINKED;
			}

			break;
		case SHIP_SINKING_STATE.SINKED:
			break;
		}
	}
	
	// 船を揺らしまくるよー
	protected virtual void ExecShake()
	{
		m_shake_base_x = BtlDebugParam.DBGPRM.SHAKE_BANE_X / 100.0f;
		m_shake_base_z = BtlDebugParam.DBGPRM.SHAKE_BANE_Z / 100.0f;
		m_shake_gensui = BtlDebugParam.DBGPRM.SHAKE_GENSUI;
		float shake_speed_rate = BtlDebugParam.DBGPRM.DEBUG_YURE_SPEED;

		m_shake_speed.x += -m_shake_now.x * m_shake_base_x * GetFrameTime();
		m_shake_speed.z += -m_shake_now.z * m_shake_base_z * GetFrameTime();
		
		float gensui_max = 1.0f - m_shake_gensui; 
		m_shake_speed.x -= m_shake_speed.x * gensui_max * GetFrameTime();
		m_shake_speed.z -= m_shake_speed.z * gensui_max * GetFrameTime();
		
		m_shake_now += m_shake_speed * shake_speed_rate * GetFrameTime();

		float rot_y = this.GetShipRotY();
		transform.rotation = Quaternion.Euler(m_shake_now.z, rot_y,	-m_shake_now.x);
		
		m_sink_speed -= m_sink_speed * gensui_max * GetFrameTime();
	}

	// pause中はころころしない。
	protected virtual void ExecFriction()
	{
		LimitVelocity();

		if(this.rigidbody.velocity.sqrMagnitude > 0.0f)
		{
			//停止時に圧縮する
			float friction = (IsStop() == false)? BtlDef.SHIP_DYNAMIC_FRICTION : BtlDef.SHIP_STATIC_FRICTION;
			this.rigidbody.velocity *= friction;
		}
		
		if(this.rigidbody.angularVelocity.sqrMagnitude > 0.0f)
		{
			//停止時に圧縮する
			float friction = (IsStop() == false)? BtlDef.SHIP_DYNAMIC_FRICTION_ROT : BtlDef.SHIP_STATIC_FRICTION_ROT;
			this.rigidbody.angularVelocity *= friction;
		}

	}
	
	protected virtual void ExecAddVelocity()
	{
		// Counts the reserve down by frame time and delivers it once when the timer reaches zero.
		// A 0.01 second reserve with a 0.02 frame time fires on the next step.
		if(m_reserve_add_v_timer > 0.0f)
		{
			m_reserve_add_v_timer -= GetFrameTime();
			
			if(m_reserve_add_v_timer <= 0.0f)
			{
				AddVelocity(m_reserve_add_v);
				m_reserve_add_v_timer = 0.0f;
				m_reserve_add_v = Vector3.zero;
			}
		}
	}

	protected virtual void ExecMove()
	{
		if(IsMove() == true)
		{
			m_ship_move.Exec();
		}
		else
		{
			// A ship that isn't moving is held near m_stop_pos instead.
			KeepStopPos();
		}
	}
		
	// ==============================================================
	//
	// effect
	//
	// ==============================================================
	protected void PlayEffect(int eff, float rot_y, Transform node_trans, float chara_scale)
	{
		// An id of 0 means no effect, and an effect already playing is not restarted.
		if(eff != 0 && m_eff_play_controller.IsEffectPlay(eff) == false)
		{
			float delay = 1.0f;
			m_eff_play_controller.SetEffectPlay(eff, rot_y, node_trans, chara_scale, delay, false, false);
		}
	}
	
	protected void StopEffect(int eff)
	{
		if(eff != 0 && m_eff_play_controller.IsEffectPlay(eff) == true)
		{
			m_eff_play_controller.EndEffectPlay(eff);
		}
	}

	protected void PlayEffectAnimation(int eff, bool is_reverse)
	{
		if(eff != 0)
		{
			m_eff_play_controller.PlayAnimation(eff, is_reverse);
		}
	}

	// ==============================================================
	//
	// event
	//
	// ==============================================================
	private void RegistStopedEvent()
	{
		eventStoped += EndTransport;
		eventStoped += SwithWakeEffect;
		
		eventStoped += () => { m_stop_count++; };

		eventStoped += () => 
		{
			var my_player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);
			foreach(var own in my_player.m_ship_manager.Ships)
			{
				own.SetBoardingAIStopOff();
			}
		};
	}

	private void RegistMoveDelegate()
	{
		switch(m_cl_ship_data.move_type)
		{
		case SHIP_MOVE_TYPE.STRAIGHT:
			
				delgMoveReady = () => {};
				this.delgMove = MoveToDistance;
				break;
			
		case SHIP_MOVE_TYPE.NEAREST_SHIP:
			
				delgMoveReady = () => { MoveReayToNearestShip(); };
				this.delgMove = MoveToNearestShip;
				break;

		case SHIP_MOVE_TYPE.STRAIGHT_TO_ANY_LINE:
			
				delgMoveReady = () => {};
				this.delgMove = (dist) => 
				{ 
					if(m_can_move_to_any_line)
					{
						MoveToAnyLine(m_cl_ship_data.move_to_line);
					}
					else
					{
						MoveToDistance(dist); 
					}
				};
				break;
		}
	}
	
	// ==============================================================
	//
	// move
	//
	// ==============================================================
	private void KeepStopPos()
	{
		// stop時に吹き飛んだりしないようにがんばる
		if(rigidbody.velocity.sqrMagnitude <= 0.1f)
		{
			const float speed = 5.0f;
			const float max_dis = 5.0f;
			
			Vector3 dir = Vector3.zero;
			
			dir = m_stop_pos - GetShipPosition();
			if(dir.sqrMagnitude > max_dis * max_dis)
			{
				m_ship_move.AddForce(dir.normalized * speed, ForceMode.Acceleration);
			}
		}
	}

	public void MoveToTarget(Vector3 tgt_pos)
	{
		Vector3 dir = (tgt_pos - GetHeadPosition());

		// Targets already reached, or lying behind in the attack direction, are ignored with no
		// event and no state change.
		if(m_ship_move.IsArrived(dir))
		{
			return;
		}

		if(IsAtkForward(dir) == false)
		{
			return;
		}
		
		tgt_pos.y = 0.0f;

		this.gameObject.SetActive(true);
		
		m_ship_move.MoveToTarget(tgt_pos);
		SwithWakeEffect();
		
		if(eventMoveStart != null)
		{
			eventMoveStart(tgt_pos);
		}
		
		m_clashed = false;
		m_spawned = true;
		
		// 次に移動した時の到達地点をセット
		m_stop_pos = tgt_pos - GetPartOffset(SHIP_PART_TYPE.Head);
	}

	private bool IsInBoundsSortieArea()
	{
		int min = -10000;
		// True only when both attack position values are above -10000.
		return (m_ship_all_data.atk_pos_x > min && 
		        m_ship_all_data.atk_pos_y > min);
	}

	private void LimitVelocity()
	{
		const float MOVE_MAX = 80.0f;
		const float MOVE_MAX_SQR = MOVE_MAX * MOVE_MAX;
		if(this.rigidbody.velocity.sqrMagnitude >= MOVE_MAX_SQR)
		{
			BtlFunc.DEBUG_WARNING(string.Format("船の移動が速度制限を超えてます.{0}", this.rigidbody.velocity));
			// Multiplies by MAX² / |v|², which leaves the speed at MAX² / |v|. Example: |v| = 100
			// gives a rate of 0.64 and a new speed of 64, under the 80 limit.
			float rate = MOVE_MAX_SQR / this.rigidbody.velocity.sqrMagnitude;
			this.rigidbody.velocity *= rate;
		}
		
		const float MOVE_MAX_ROT = 80.0f;
		const float MOVE_MAX_ROT_SQR = MOVE_MAX_ROT * MOVE_MAX_ROT;
		if(this.rigidbody.angularVelocity.sqrMagnitude >= MOVE_MAX_ROT_SQR )
		{
			BtlFunc.DEBUG_WARNING(string.Format("船の回転速度が制限を超えてます.{0}", this.rigidbody.angularVelocity));
			
			float rate = MOVE_MAX_ROT_SQR / this.rigidbody.angularVelocity.sqrMagnitude;
			this.rigidbody.angularVelocity *= rate;
		}
	}
	
	/// <summary>
	/// Overwrites and returns the shared m_last_tgt_get_data, so every caller gets the same
	/// instance.
	/// </summary>
	private TargetGetData GetTargetGetData()
	{
		//制限なしで、近い１つを取得
		m_last_tgt_get_data.atk_type = ATK_TYPE.LONG;
		m_last_tgt_get_data.atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ;
		m_last_tgt_get_data.search_type = SEARCH_TYPE.NEAREST;
		m_last_tgt_get_data.tgt_type = BTL_TGT_TYPE.ANY;
		m_last_tgt_get_data.tgt_any = true;
		m_last_tgt_get_data.find_type = OBJ_FIND_TYPE.ALL;
		
		m_last_tgt_get_data.search_range_out = -1.0f;
		m_last_tgt_get_data.search_range_in = -1.0f;
		
		m_last_tgt_get_data.search_h_max = 1000.0f;
		m_last_tgt_get_data.search_h_min = -1000.0f;
		m_last_tgt_get_data.deg = -1.0f;
		m_last_tgt_get_data.my_rot_y = 0.0f;

		return m_last_tgt_get_data;
	}

	private void SwithWakeEffect()
	{
		// Wake effects change only while the ship isn't sinking. The wake matching the movement
		// state is played, and the other one's animation runs in reverse; when moving, the move
		// wake plays forward and the stop wake is reversed.
		if(m_sinking_state == SHIP_SINKING_STATE.NONE)
		{
			bool isOneEffect = false;
			bool isTwoEffect = false;
			
			int moveWakeEffect = m_cl_level_data.eff_move_wake;
			int stopWakeEffect = m_cl_level_data.eff_stop_wake;

			if(IsMove())
			{
				isOneEffect = true;
				PlayEffect(moveWakeEffect, 0.0f, this.transform, 1.0f);
			}
			else
			{
				isTwoEffect = true;
				PlayEffect(stopWakeEffect, 0.0f, this.transform, 1.0f);
			}

			PlayEffectAnimation(moveWakeEffect, !isOneEffect);
			PlayEffectAnimation(stopWakeEffect, !isTwoEffect);
		}
	}

	private bool HasWeapon()
	{
		foreach(var ship_object in m_ship_object)
		{
			if(ship_object.m_has_weapon)
			{
				return true;
			}
		}
		return false;
	}
	
	public void SetBoardingAIStopOff()
	{
		foreach(var hero in AssignHeroes.Values)
		{
			// Only heroes whose ship player index and ship index match this ship are switched to
			// fighting.
			if(hero.m_ship_pl_idx == m_pl_idx &&
			   hero.m_ship_idx == m_index)
			{
				hero.SetFight();
			}
		}
	}

	public void SetDefenseCounter(BtlObject atk_object, ATK_TYPE atk_type)
	{
		// 必要があればカウンターをさせる
		if(m_ad_type == AD_TYPE.DEFENSE)
		{
			foreach(var hero in AssignHeroes.Values)
			{
				if(hero.IsLive() && hero.IsCounter(atk_object, atk_type))
				{
					// カウンターできる船に乗っているならカウンター
					hero.m_tgt_object = atk_object;
				}
			}
		}
	}

	public ShipObjectWeaponSkill GetShipObjectWeaponSkill(int ship_skill_attack_idx)
	{
		for(int i = 0; i < GetShipObjectCount(); ++i)
		{
			var ship_object = m_ship_object[i];
			if(ship_object && (ship_object.IsLive()) && (ship_object.IsBasicFacility))
			{
				return ship_object.GetShipObjectWeaponSkill(ship_skill_attack_idx);
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the first live basic facility, or null when none is left; GetBasicFacilityObject
	/// below does the same, typed as BtlObject.
	/// </summary>
	public ShipObject GetBasicFacility()
	{
		foreach(var ship_object in m_ship_object)
		{
			if(ship_object.IsLive() == false)
			{
				continue;
			}
			
			if(ship_object.IsBasicFacility == false)
			{
				continue;
			}

			return ship_object;
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the current target of the first live basic facility, or null.
	/// </summary>
	public BtlObject GetIsBasicFacilityTarget()
	{
		foreach(var ship_object in m_ship_object)
		{
			if(ship_object.IsLive() == false)
			{
				continue;
			}
			
			if(ship_object.IsBasicFacility == false)
			{
				continue;
			}
			
			return ship_object.GetTargetObject();
		}
		
		return null;
	}
	
	public BtlObject GetBasicFacilityObject()
	{
		foreach(var ship_object in m_ship_object)
		{
			if(ship_object.IsLive() == false)
			{
				continue;
			}
			
			if(ship_object.IsBasicFacility == false)
			{
				continue;
			}

			return ship_object;
		}
		
		return null;
	}
	
	/// <summary>
	/// Raises eventDead without running Dead, so hp, the UI and the sinking state are left
	/// unchanged. Each live ship object then receives the give-up call.
	/// </summary>
	public void SetEnemyGiveup()
	{
		if(eventDead != null)
		{
			eventDead();
		}

		ShipObject[] ship_objects = this.GetShipObject();
		foreach (var obj in ship_objects) 
		{
			if(obj == null)
			{
				continue;
			}
			
			if(obj.IsLive() == false)
			{
				continue;
			}

			obj.SetEnemyGiveup();
		}
	}

	public bool CheckPathOKShip()
	{
		// ドラゴンはPathGridの必要が無く、本来はすり抜けているはずだが？
		// 一応ドラゴンだけ個別にスルー対象にしておく
		if(ShipUtil.GetShipType(m_ship_id) == BTL_SHIP_TYPE.DRAGON)
		{
			return false;
		}
		return true;
	}

    public virtual bool IsInMyLine()
    {
        return true;
    }
}
