using System;
using UnityEngine;

/// <summary>
/// Base of everything that fights in a battle: characters (CharaBase), ship facilities (ShipObject)
/// and mother-ship cannons (ShipCannon). It holds the side and ship it belongs to, its attack and
/// passive values, its effects, sprites and status changes, and works out the attack hits it deals.
/// </summary>
public class BtlObject : MonoBehaviour
{
	private const int DAMAGE_UNIQ_STOCK_MAX = 32;	// attack ids remembered so one attack hits once

	public int m_pl_idx = -1;			// player index of the side
	public int m_ship_pl_idx = -1;		// player index of the ship it is on, -1 = none
	public int m_ship_idx = -1;			// index of the ship it is on, -1 = none
	public int m_index;					// index among its kind
	public BTL_OBJ_TYPE m_obj_type;
	public string m_name = string.Empty;
	public float m_radius;				// hit radius
	public float m_hp_disp_time;		// seconds the HP bar shows after a hit

	public BtlPlayer m_my_player;
	public BtlPlayer m_en_player;

	public AttackParam m_attack_param;
	public AttackPowerRate m_attack_power;
	public PassiveParam m_passive_param;
	public int m_attack_uniq;			// id of the attack in progress
	public int m_first_fly_idx = -1;	// first shot fired by the attack in progress

	public BTL_TGT_TYPE m_force_tgt_type = BTL_TGT_TYPE.NONE;	// set by a CHANGE_TGT_TYPE status
	public BtlObject m_provoke_object;	// who provoked it
	public ObjMastData m_obj_mast_data = new ObjMastData();
	public int m_target_mark_count;		// weapons marking it as their target

	public float[] m_st_change_time;	// seconds left of each STATUS_CHANGE
	protected int[] m_st_change_eff;	// effect play slot of each status change, -1 = none

	protected EffectPlayController m_eff_play_controller;
	protected SpriteDispStock[] m_sprite_stock;
	private int[] m_damage_uniq;
	private int m_damage_uniq_pos;

	/// <summary>
	/// Raised when it takes damage: itself, the points, the label kind and the label height.
	/// </summary>
	public Action<BtlObject, float, DAMAGE_LABEL_TYPE, float> eventDamaged;

	//==========================================================================
	// load / init / exec

	public void Load(BtlPlayer my_player, BtlPlayer en_player, BTL_OBJ_TYPE obj_type, int pl_idx, int ship_idx, int idx)
	{
		m_my_player = my_player;
		m_en_player = en_player;
		m_obj_type = obj_type;
		m_pl_idx = pl_idx;
		m_ship_idx = ship_idx;
		m_ship_pl_idx = (ship_idx >= 0) ? pl_idx : -1;
		m_index = idx;

		m_attack_param = new AttackParam();
		m_attack_param.Init();
		m_attack_power = new AttackPowerRate();
		m_attack_power.Init();
		m_passive_param = new PassiveParam();
		m_passive_param.Init();

		m_eff_play_controller = new EffectPlayController();
		m_eff_play_controller.Load(Mathf.Max(1, GetEffectPlayStockMax()));

		m_sprite_stock = new SpriteDispStock[BtlDef.SPRITE_STOCK_MAX];
		for (int i = 0; i < m_sprite_stock.Length; ++i)
		{
			m_sprite_stock[i] = new SpriteDispStock();
			m_sprite_stock[i].Init();
		}

		m_st_change_time = new float[(int)STATUS_CHANGE.MAX];
		m_st_change_eff = new int[(int)STATUS_CHANGE.MAX];
		m_damage_uniq = new int[DAMAGE_UNIQ_STOCK_MAX];
		m_obj_mast_data.Init();
		ClearWork();
	}

	public virtual void Init()
	{
		if (m_passive_param != null) { m_passive_param.Init(); }
		if (m_eff_play_controller != null) { m_eff_play_controller.Init(); }
		if (m_sprite_stock != null)
		{
			foreach (SpriteDispStock stock in m_sprite_stock) { stock.Init(); }
		}
		m_force_tgt_type = BTL_TGT_TYPE.NONE;
		m_provoke_object = null;
		m_target_mark_count = 0;
		m_first_fly_idx = -1;
		ClearWork();
	}

	private void ClearWork()
	{
		if (m_st_change_time != null)
		{
			for (int i = 0; i < m_st_change_time.Length; ++i)
			{
				m_st_change_time[i] = 0f;
				m_st_change_eff[i] = -1;
			}
		}
		if (m_damage_uniq != null)
		{
			for (int i = 0; i < m_damage_uniq.Length; ++i) { m_damage_uniq[i] = -1; }
			m_damage_uniq_pos = 0;
		}
	}

	/// <summary>
	/// Runs its effects, status changes and sprites; subclasses add their own behaviour.
	/// </summary>
	public virtual void Exec()
	{
		if (m_eff_play_controller != null)
		{
			m_eff_play_controller.Exec();
		}
		ExecStatusChange();
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main != null && btl_main.m_sprite_manager != null && m_sprite_stock != null)
		{
			btl_main.m_sprite_manager.ExeDispSprite(ref m_sprite_stock, this);
		}
	}

	public virtual int GetEffectPlayStockMax() { return BtlDef.EFF_STOCK_CHARA_MAX; }

	//==========================================================================
	// values a subclass gives

	public virtual bool IsLive() { return false; }
	public virtual float GetHP() { return 0f; }
	public virtual float GetMaxHP() { return 1f; }
	public virtual int GetID() { return 0; }
	public virtual Vector3 GetPosition() { return transform.position; }
	public virtual Quaternion GetRotation() { return transform.rotation; }
	public virtual float GetRadius() { return m_radius; }
	public virtual Vector3 GetTargetCursorPos() { return Vector3.zero; }
	public virtual Vector3 GetPartPos(OBJ_PART_TYPE part_type) { return GetPosition(); }
	public virtual ATK_TYPE GetAttackType() { return ATK_TYPE.SHOT; }
	public virtual BTL_TGT_TYPE GetBtlTgtType() { return (m_force_tgt_type != BTL_TGT_TYPE.NONE) ? m_force_tgt_type : BTL_TGT_TYPE.ANY; }
	public virtual ColorTypeDef GetColorType() { return ColorTypeDef.NONE; }
	public virtual float GetStatusChangeCoef() { return 1f; }
	public virtual float GetPercentPower() { return 0f; }
	public virtual float GetSkillRotY() { return GetRotY(); }
	public virtual bool GetNoTgtFlag() { return false; }
	public virtual bool IsAttackActionOK() { return IsLive(); }
	public virtual bool IsCounterOK() { return IsLive(); }
	public virtual bool IsHealTarget() { return IsLive() && GetHP() < GetMaxHP(); }
	public virtual void ApplyPassiveEffect_HP() { }
	public virtual void SetDefeatText(BtlObject atk_object) { }
	public virtual void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id) { }

	public virtual Transform GetNodeTransform(BTL_NODE node)
	{
		return transform;
	}

	/// <summary>
	/// Whether it is one of the search's targets. ANY and NONE take every object; subclasses
	/// answer the other types.
	/// </summary>
	public virtual bool CheckTgtType(BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
	{
		return tgt_type == BTL_TGT_TYPE.ANY || tgt_type == BTL_TGT_TYPE.NONE;
	}

	/// <summary>
	/// Whether it flies (only attacks that reach flyers hit it).
	/// </summary>
	public virtual bool IsFly() { return false; }

	public float GetRotY()
	{
		return transform.rotation.eulerAngles.y;
	}

	public PLAYER_TYPE GetPlayerType()
	{
		return BtlFunc.GetPlayerType(m_pl_idx);
	}

	/// <summary>
	/// Whether it keeps running while a skill stops time.
	/// </summary>
	public bool IsNoTimeStop()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null || btl_main.m_skill_manager == null)
		{
			return false;
		}
		return btl_main.m_skill_manager.IsNoTimeStopObject(this);
	}

	//==========================================================================
	// attack

	/// <summary>
	/// Works out m_attack_param before an attack; subclasses take it from their values.
	/// </summary>
	public virtual void CalcAttackParam()
	{
		m_attack_param.power = 0f;
		m_attack_param.bonus = GetAttackBonus();
	}

	/// <summary>
	/// Attack rate from ATK status changes (the passive attack rate is applied by the damage
	/// calculation itself).
	/// </summary>
	public float GetAttackBonus()
	{
		return Mathf.Max(0f, GetStatusChangeRate(STATUS_CHANGE_TYPE.ATK_RATE));
	}

	/// <summary>
	/// Damage taken rate from DEF status changes (a DEF_UP of 0.2 takes 80%).
	/// </summary>
	public float GetGuardRate()
	{
		return Mathf.Max(0f, 2f - GetStatusChangeRate(STATUS_CHANGE_TYPE.DEF_RATE));
	}

	public float GetAttackRangeRate()
	{
		float rate = (m_passive_param != null) ? m_passive_param.attack_range_rate : 1f;
		return rate * GetStatusChangeRate(STATUS_CHANGE_TYPE.RANGE_RATE);
	}

	/// <summary>
	/// Rate its attack timers run at; 0 while paralysed.
	/// </summary>
	public float GetAttackSpeedRate()
	{
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.PARALYSIS))
		{
			return 0f;
		}
		float rate = (m_passive_param != null) ? m_passive_param.attack_speed_rate : 1f;
		return rate * GetStatusChangeRate(STATUS_CHANGE_TYPE.ATK_SPEED_RATE);
	}

	/// <summary>
	/// Checks the hits of attack_data that are live at sec (seconds into the attack) around this
	/// object, and damages every object struck. Returns whether anything was struck.
	/// </summary>
	public bool CalcAttackHit(BtlObject tgt_object, AttackData attack_data, int attack_uniq, float sec)
	{
		return CalcAttackHitAt(tgt_object, attack_data, attack_uniq, sec, GetPosition(), GetSkillRotY(), false);
	}

	/// <summary>
	/// The same check from another point (a shot that landed); ignore_frame checks every hit
	/// whatever its frames.
	/// </summary>
	public bool CalcAttackHitAt(BtlObject tgt_object, AttackData attack_data, int attack_uniq, float sec, Vector3 base_pos, float rot_y, bool ignore_frame)
	{
		if (attack_data == null || attack_data.hit == null)
		{
			return false;
		}
		bool is_hit = false;
		int max = Mathf.Min(attack_data.hit.Length, BtlDef.ATTACK_HIT_ONE_MAX);
		for (int i = 0; i < max; ++i)
		{
			int hit_id = attack_data.hit[i];
			if (hit_id == 0) { continue; }
			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(hit_id);
			if (hit_data == null) { continue; }
			if (!ignore_frame && !BtlFunc.IsAttackHitSec(hit_data, sec)) { continue; }

			BtlTargetSearch.CalcSearchParam(ref BtlTargetSearch.s_work_search_param, BtlFunc.GetHitTgtString(hit_data.hit_target), attack_data.fly_hit);
			BtlTargetSearch.SearchParam param = BtlTargetSearch.s_work_search_param;
			Vector3 pos_attack_coli = BtlFunc.CalcAttackPosition(tgt_object, hit_data.atk_tgt, hit_data, base_pos, rot_y);
			int uniq = BtlFunc.GetAttackUniqHit(attack_data, attack_uniq, i);

			foreach (BtlObject obj in BtlTargetSearch.GetBtlObjectAllList())
			{
				if (obj == null) { continue; }
				if (hit_data.atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF && obj == this) { continue; }
				if (!BtlTargetSearch.IsTarget(param, this, obj)) { continue; }
				if (!BtlFunc.CalcAttackColi(hit_data, pos_attack_coli, obj.GetPosition(), obj.GetRadius(), 1.0f, rot_y, 0f)) { continue; }
				if (!obj.CheckAndSetDamageData(attack_data, hit_data, uniq)) { continue; }

				float huki_rot_y = rot_y;
				if (hit_data.huki_type == HUKI_MUKI_TYPE.CIRCLE)
				{
					huki_rot_y = BtlFunc.CalcTargetDeg(pos_attack_coli, obj.GetPosition());
				}
				CalcAttackParam();
				obj.Damage(this, GetAttackType(), attack_data, hit_data, m_attack_param, m_passive_param, huki_rot_y);
				is_hit = true;
			}
		}
		return is_hit;
	}

	/// <summary>
	/// Takes a hit; subclasses apply it.
	/// </summary>
	public virtual void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y)
	{
	}

	/// <summary>
	/// Accepts a hit only once per attack id, so one swing or shot strikes an object once.
	/// </summary>
	public virtual bool CheckAndSetDamageData(AttackData attack_data, AttackHitData hit_data, int attack_uniq)
	{
		if (!IsLive())
		{
			return false;
		}
		for (int i = 0; i < m_damage_uniq.Length; ++i)
		{
			if (m_damage_uniq[i] == attack_uniq)
			{
				return false;
			}
		}
		m_damage_uniq[m_damage_uniq_pos] = attack_uniq;
		m_damage_uniq_pos = (m_damage_uniq_pos + 1) % m_damage_uniq.Length;
		return true;
	}

	/// <summary>
	/// New HP after damage (negative damage heals, up to max_hp). The debug invincibility of a side
	/// keeps its HP; the result may go below 0.
	/// </summary>
	public int SetHPDamage(int hp_old, int max_hp, int damage)
	{
		if (damage > 0)
		{
			if (BtlFunc.IsPlayer(m_pl_idx) && BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI) { return hp_old; }
			if (BtlFunc.IsEnemy(m_pl_idx) && BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI) { return hp_old; }
		}
		int hp = hp_old - damage;
		if (hp > max_hp) { hp = max_hp; }
		return hp;
	}

	/// <summary>
	/// Label kind for damage to def_obj: heal, critical (BIG), cut (SMALL) or normal, as the
	/// attacking or the attacked side from the player's view.
	/// </summary>
	public DAMAGE_LABEL_TYPE GetDamageLabelType(BtlObject atk_obj, BtlObject def_obj, PLAYER_TYPE def_pl_type, int damage, float rate, float dmg_cut, bool is_critical)
	{
		if (damage < 0)
		{
			return DAMAGE_LABEL_TYPE.HEAL;
		}
		bool def_is_player = def_pl_type == PLAYER_TYPE.PLAYER;
		if (is_critical || rate > 1.0f)
		{
			return def_is_player ? DAMAGE_LABEL_TYPE.BIG_DEFENSE : DAMAGE_LABEL_TYPE.BIG_ATTACK;
		}
		if (dmg_cut < 1.0f)
		{
			return def_is_player ? DAMAGE_LABEL_TYPE.SMALL_DEFENSE : DAMAGE_LABEL_TYPE.SMALL_ATTACK;
		}
		return def_is_player ? DAMAGE_LABEL_TYPE.NORMAL_DEFENSE : DAMAGE_LABEL_TYPE.NORMAL_ATTACK;
	}

	protected void RaiseDamaged(float damage, DAMAGE_LABEL_TYPE type, float label_y)
	{
		if (eventDamaged != null)
		{
			eventDamaged(this, damage, type, label_y);
		}
	}

	//==========================================================================
	// fly attacks

	/// <summary>
	/// Whether the attack fires shots; fly_data is its first shot.
	/// </summary>
	public static bool IsFlyAttack(out AttackFlyData fly_data, AttackData attack_data)
	{
		fly_data = null;
		if (attack_data == null || attack_data.fly == null)
		{
			return false;
		}
		for (int i = 0; i < attack_data.fly.Length && i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
		{
			if (attack_data.fly[i] != 0)
			{
				fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
				if (fly_data != null)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A shot with its own reach replaces the search range; its own height range replaces the
	/// search heights.
	/// </summary>
	public static void GetFlyRange(ref float range, ref float range_min, ref float range_max, AttackFlyData fly_data)
	{
		if (fly_data == null)
		{
			return;
		}
		float dist = FlyObject.GetFlyingDistance(fly_data);
		if (dist > 0f)
		{
			range = dist;
		}
		if (fly_data.dist_h_min < fly_data.dist_h_max)
		{
			range_min = fly_data.dist_h_min;
			range_max = fly_data.dist_h_max;
		}
	}

	/// <summary>
	/// Fires every shot of attack_data from pos: each shot looks for its own targets
	/// (AttackFlyData.tgt_type), or flies at tgt_object when it finds none. Returns how many
	/// shots left.
	/// </summary>
	public int SetFlyAttack(int attack_id, AttackData attack_data, BtlObject tgt_object, Vector3 pos, float rot_y, TargetGetData tgt_data)
	{
		if (attack_data == null || attack_data.fly == null)
		{
			return 0;
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		int count = 0;
		for (int i = 0; i < attack_data.fly.Length && i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
		{
			int fly_id = attack_data.fly[i];
			if (fly_id == 0) { continue; }
			AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
			if (fly_data == null) { continue; }
			BtlObject[] targets = BtlTargetSearch.GetFlyTargetObject(fly_data, this, pos, tgt_data, tgt_object);
			if (BtlFunc.CalcTargetObjectCount(targets) == 0)
			{
				targets = new BtlObject[] { tgt_object };
			}
			foreach (BtlObject target in targets)
			{
				if (target == null && tgt_object != null && targets.Length > 1) { continue; }
				float shot_rot_y = (target != null) ? BtlFunc.CalcTargetDeg(pos, target.GetPosition()) : rot_y;
				int idx = btl_main.m_fly_manager.SetFlyObject(m_pl_idx, this, attack_id, fly_id, pos, shot_rot_y, IsNoTimeStop(), target, null, Vector3.zero, Vector3.zero, 0f);
				if (idx >= 0)
				{
					if (m_first_fly_idx < 0) { m_first_fly_idx = idx; }
					++count;
				}
			}
		}
		return count;
	}

	//==========================================================================
	// skill range

	/// <summary>
	/// Centre of a skill's range shape: the first hit's offset from start_pos, or the target for
	/// the TARGET shapes.
	/// </summary>
	public static Vector3 GetSkillAttackRangeCenterPos(BtlObject tgt_object, SKILL_ATTACK_RANGE_TYPE range_type, AttackData attack_data, Vector3 start_pos, float rot_y)
	{
		AttackHitData hit_data = GetFirstHitData(attack_data);
		if (hit_data == null)
		{
			if ((range_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET || range_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET) && tgt_object != null)
			{
				return tgt_object.GetPosition();
			}
			return start_pos;
		}
		return BtlFunc.CalcSkillDrawPosition(tgt_object, range_type, hit_data, start_pos, rot_y);
	}

	public static AttackHitData GetFirstHitData(AttackData attack_data)
	{
		if (attack_data == null || attack_data.hit == null)
		{
			return null;
		}
		foreach (int hit_id in attack_data.hit)
		{
			if (hit_id != 0)
			{
				return DataTableManager.GetData<AttackHitData>(hit_id);
			}
		}
		return null;
	}

	/// <summary>
	/// End of a line skill: as far as its shot reaches along rot_y (or to the target when it has
	/// no reach of its own).
	/// </summary>
	public Vector3 CalcRangeLineEndPos(BtlObject tgt_object, AttackFlyData fly_data, Vector3 center_pos, float rot_y)
	{
		float len = FlyObject.GetFlyingDistance(fly_data);
		if (len <= 0f && tgt_object != null)
		{
			Vector3 d = tgt_object.GetPosition() - center_pos;
			d.y = 0f;
			len = d.magnitude;
		}
		Vector3 offset = BtlFunc.CalcOffsetXZ(rot_y, len);
		Vector3 end = center_pos;
		end.x += offset.z;
		end.z += offset.x;
		return end;
	}

	/// <summary>
	/// Picks the target of a skill and shows its range: the current target when it is still in
	/// range, otherwise the best one the search finds (null when none). With recalc the range is
	/// only redrawn.
	/// </summary>
	public BtlObject CalcSkillAttackRange(ClHeroSkillData skill_data, int attack_id, BtlObject tgt_object, TargetGetData search_data, bool recalc)
	{
		if (skill_data == null)
		{
			return tgt_object;
		}
		AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
		int find_pl_idx = BtlFunc.GetFindTargetPlayerIdx(m_pl_idx, search_data.tgt_type);
		if (!recalc)
		{
			bool keep = tgt_object != null && tgt_object.IsLive() && tgt_object.m_pl_idx == find_pl_idx &&
				(search_data.search_range_out < 0f ||
				 (tgt_object.GetPosition() - GetPosition()).sqrMagnitude <= search_data.search_range_out * search_data.search_range_out);
			if (!keep)
			{
				tgt_object = BtlTargetSearch.GetDistAngleBtlObject(find_pl_idx, this, GetPosition(), search_data);
			}
		}
		float rot_y = GetSkillRotY();
		if (!recalc && tgt_object != null && CharaSkillController.IsRotSkillOK(skill_data, attack_data))
		{
			rot_y = BtlFunc.CalcTargetAngleXZ(tgt_object.GetPosition(), GetPosition());
		}
		Vector3 center = GetSkillAttackRangeCenterPos(tgt_object, skill_data.skill_range_type, attack_data, GetPosition(), rot_y);
		AttackFlyData fly_data;
		IsFlyAttack(out fly_data, attack_data);
		AttackHitData hit_data = GetFirstHitData(attack_data);
		float size = (hit_data != null) ? hit_data.radius : 0f;
		Vector3 end = CalcRangeLineEndPos(tgt_object, fly_data, center, rot_y);
		SkillAttackRangePool.ShowSkillRange(this, skill_data.skill_range_type, center, end, size);
		return tgt_object;
	}

	//==========================================================================
	// effects

	/// <summary>
	/// Transform its effects follow.
	/// </summary>
	public virtual Transform GetEffectNode()
	{
		return transform;
	}

	/// <summary>
	/// Scale its effects are drawn at.
	/// </summary>
	public virtual float GetEffectScale()
	{
		return 1f;
	}

	/// <summary>
	/// Plays an effect play (EffectPlayData id) on it; returns the slot, -1 when none is free.
	/// </summary>
	public int SetEffectPlay(int eff_play_id, float rot_y, bool no_time_stop, bool is_st_change = false, float hit_scale = -1f)
	{
		if (eff_play_id == 0 || m_eff_play_controller == null)
		{
			return -1;
		}
		float scale = (hit_scale < 0f) ? 1f : hit_scale;
		return m_eff_play_controller.SetEffectPlay(eff_play_id, rot_y, GetEffectNode(), GetEffectScale(), scale, no_time_stop, is_st_change);
	}

	public bool IsEffectPlay(int eff_play_id)
	{
		return m_eff_play_controller != null && m_eff_play_controller.IsEffectPlay(eff_play_id);
	}

	public void EndEffectPlay(int eff_play_id)
	{
		if (m_eff_play_controller != null)
		{
			m_eff_play_controller.EndEffectPlay(eff_play_id);
		}
	}

	public void EndEffectPlayImmediate(int eff_play_id, float fade)
	{
		if (m_eff_play_controller != null)
		{
			m_eff_play_controller.EndEffectPlay(eff_play_id, fade);
		}
	}

	public void EndEffectPlayAll()
	{
		if (m_eff_play_controller != null)
		{
			m_eff_play_controller.EndEffectPlayAll();
		}
	}

	//==========================================================================
	// sprites

	public bool IsSpriteDisp()
	{
		return IsLive() && gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Shows a sprite (an HP bar) over it, or restarts its timer when it is already shown.
	/// </summary>
	public void SetDispSprite(BTL_SPRITE sprite_id)
	{
		if (m_sprite_stock == null || sprite_id == BTL_SPRITE.NONE)
		{
			return;
		}
		for (int i = 0; i < m_sprite_stock.Length; ++i)
		{
			SpriteDispStock stock = m_sprite_stock[i];
			if (stock.sprite_id == sprite_id && stock.state != SPRITE_DISP_STATE.NONE)
			{
				SetDispSpriteBaseData(ref m_sprite_stock[i], sprite_id);
				if (stock.state == SPRITE_DISP_STATE.PLAY && BtlMain.GetBtlMain() != null)
				{
					BtlMain.GetBtlMain().m_sprite_manager.ResetDispTimer(sprite_id, stock.sprite_idx, stock.disp_timer);
				}
				return;
			}
		}
		for (int i = 0; i < m_sprite_stock.Length; ++i)
		{
			if (m_sprite_stock[i].state == SPRITE_DISP_STATE.NONE)
			{
				m_sprite_stock[i].Init();
				m_sprite_stock[i].sprite_id = sprite_id;
				m_sprite_stock[i].state = SPRITE_DISP_STATE.READY;
				SetDispSpriteBaseData(ref m_sprite_stock[i], sprite_id);
				return;
			}
		}
	}

	//==========================================================================
	// passive effects and status changes

	public void SetPassiveEffect(PASSIVE_TYPE passive_type, float value)
	{
		if (m_passive_param != null)
		{
			m_passive_param.Add(passive_type, value);
		}
	}

	public void SetPassiveEffect(PASSIVE_SKILL_TYPE passive_type, float value)
	{
		SetPassiveEffect((PASSIVE_TYPE)(int)passive_type, value);
	}

	public void SetStatusChange(STATUS_CHANGE status_change, BtlObject giver)
	{
		SetStatusChange((int)status_change, giver);
	}

	/// <summary>
	/// Gives it a status change (StatusChangeData id) from giver for the record's time times the
	/// giver's coefficient. A resist chance may refuse it; a longer time already running is kept.
	/// </summary>
	public void SetStatusChange(int status_change_id, BtlObject giver)
	{
		if (status_change_id <= 0 || status_change_id >= (int)STATUS_CHANGE.MAX || !IsLive())
		{
			return;
		}
		StatusChangeData data = DataTableManager.GetData<StatusChangeData>(status_change_id);
		if (data == null)
		{
			return;
		}
		float resist = 0f;
		if (data.st_type == STATUS_CHANGE_TYPE.PARALYSIS) { resist = m_passive_param.paralysis_resist; }
		else if (data.st_type == STATUS_CHANGE_TYPE.POISON) { resist = m_passive_param.poison_resist; }
		else if (data.debuff == 1) { resist = m_passive_param.debuff_resist; }
		if (resist > 0f && (BtlFunc.BTL_RAND_I() % 100) < (int)(resist * 100f))
		{
			return;
		}

		float coef = (giver != null) ? giver.GetStatusChangeCoef() : 1f;
		float time = data.time * coef;
		if (time > m_st_change_time[status_change_id])
		{
			m_st_change_time[status_change_id] = time;
		}
		if (data.st_type == STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE)
		{
			m_force_tgt_type = data.tgt_type;
		}
		else if (data.st_type == STATUS_CHANGE_TYPE.PROVOKE)
		{
			m_provoke_object = giver;
		}
		if (data.eff_play != 0 && m_st_change_eff[status_change_id] < 0)
		{
			m_st_change_eff[status_change_id] = SetEffectPlay(data.eff_play, GetRotY(), false, true);
		}
	}

	public bool IsStatusChangeType(STATUS_CHANGE_TYPE st_type)
	{
		if (m_st_change_time == null)
		{
			return false;
		}
		for (int i = 1; i < m_st_change_time.Length; ++i)
		{
			if (m_st_change_time[i] > 0f)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(i);
				if (data != null && data.st_type == st_type)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Product of 1 + value of the running status changes of st_type.
	/// </summary>
	public float GetStatusChangeRate(STATUS_CHANGE_TYPE st_type)
	{
		float rate = 1f;
		if (m_st_change_time == null)
		{
			return rate;
		}
		for (int i = 1; i < m_st_change_time.Length; ++i)
		{
			if (m_st_change_time[i] > 0f)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(i);
				if (data != null && data.st_type == st_type)
				{
					rate *= 1f + data.value;
				}
			}
		}
		return rate;
	}

	/// <summary>
	/// Counts the status changes down; poison and regeneration change HP each second.
	/// </summary>
	protected virtual void ExecStatusChange()
	{
		if (m_st_change_time == null)
		{
			return;
		}
		float dt = BtlFunc.GetFrameTime(false);
		for (int i = 1; i < m_st_change_time.Length; ++i)
		{
			if (m_st_change_time[i] <= 0f)
			{
				continue;
			}
			StatusChangeData data = DataTableManager.GetData<StatusChangeData>(i);
			if (data != null && IsLive())
			{
				if (data.st_type == STATUS_CHANGE_TYPE.POISON || data.st_type == STATUS_CHANGE_TYPE.HEAL)
				{
					ChangeStatusHP(data.st_type == STATUS_CHANGE_TYPE.POISON ? -data.value * dt : data.value * dt);
				}
			}
			m_st_change_time[i] -= dt;
			if (m_st_change_time[i] <= 0f)
			{
				EndStatusChange(i, data);
			}
		}
	}

	/// <summary>
	/// HP change by a status change (points, negative hurts); subclasses apply it.
	/// </summary>
	protected virtual void ChangeStatusHP(float add)
	{
	}

	private void EndStatusChange(int idx, StatusChangeData data)
	{
		m_st_change_time[idx] = 0f;
		if (m_st_change_eff[idx] >= 0)
		{
			m_eff_play_controller.EndEffectPlayIdx(m_st_change_eff[idx], 0f);
			m_st_change_eff[idx] = -1;
		}
		if (data != null)
		{
			if (data.st_type == STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE && !IsStatusChangeType(STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE))
			{
				m_force_tgt_type = BTL_TGT_TYPE.NONE;
			}
			if (data.st_type == STATUS_CHANGE_TYPE.PROVOKE && !IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE))
			{
				m_provoke_object = null;
			}
		}
	}

	/// <summary>
	/// Ends every status change and its effect.
	/// </summary>
	public void StopStatusChangeEffect()
	{
		if (m_st_change_time == null)
		{
			return;
		}
		for (int i = 1; i < m_st_change_time.Length; ++i)
		{
			if (m_st_change_time[i] > 0f || m_st_change_eff[i] >= 0)
			{
				EndStatusChange(i, DataTableManager.GetData<StatusChangeData>(i));
			}
		}
	}
}
