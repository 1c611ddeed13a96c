/*
 * Tracks one hero's skill slots and the active skill's charge cycle. Load fills parallel arrays
 * with the hero's regular skills plus one trait slot and looks up their skill and attack rows,
 * then CheckSkill warns about misplaced skill types. Init seeds the first-wait and interval
 * timers, and Exec counts them down each frame until the skill is ready. SetSkillReq then starts a
 * request, which IsRequestMotion, IsResetSkill and ResetSkill pass to the motion code. The passive
 * members apply effects to targets and roll percentage chances for passive attacks and ship weapon
 * shots, following sub-skill chains up to SUB_SKILL_COUNT links.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class CharaSkillController
{
	public CharaHero m_owner;

	// スキルタイマー
	public float m_skill_timer;
	/// <summary>
	/// First-wait countdown; it runs before m_skill_timer starts draining in Exec.
	/// </summary>
	public float m_wait_timer;

	// スキル発動リクエスト
	public bool m_skill_req;

	// スキルボタンカーソル
	public int m_skill_cursor_idx;

	// CloudShip用。スキル可能カウントダウン状態
	public bool m_skill_ready_ok;

	// ソルジャー用スキル
	public const int	SUB_SKILL_COUNT = 5;
	/// <summary>
	/// Slots left null have a skill_id of 0, and every method below treats null as "no skill in
	/// this slot".
	/// </summary>
	public ClHeroSkillData[] m_soldier_skill_data;

	/// <summary>
	/// Slot 0 must hold an active-type skill; CheckSkill warns about every other slot that holds
	/// one.
	/// </summary>
	public const int 	ACTIVE_SKILL_IDX = 0;
	public SkillOneData[]	m_skill_one_data;			// ソルジャーのスキル情報+特性アビリティ データ
	public AttackData[]		m_skill_attack_data;

	/// <summary>
	/// The trait entry is written at index 4, so with four regular entries it fills the extra last
	/// slot that Load adds.
	/// </summary>
	public const int	TOKUSEI_SKILL_IDX = 4;

	/// <summary>
	/// Set when the first wait has already expired at setup; the ready transition in Exec clears it
	/// for player units.
	/// </summary>
	public bool m_first_wait_draw_off;

	// ランダムパッシブメンバー
	public List<int> m_random_passive_idx;
	/// <summary>
	/// Scratch list for CalcPassiveSkillCannoneerShotIdx; it is cleared on each call, so it only
	/// holds the last roll.
	/// </summary>
	public List<ClHeroSkillData> m_random_passive_skill;

	// アクティブスキルの発動を行わない
	public bool m_active_not_use;

	// ロードした時にデータのロードを行う
	public void Load( CharaHero owner, SkillOneData[] skill_one_data, SkillOneData skill_one_data_tokusei )
	{
		m_owner = owner;
		// For example, four regular entries give a length of 5, with indices 0–3 taken from
		// skill_one_data and index 4 from the trait entry.
		int skill_data_length = skill_one_data.Length + 1; //+1は特性アビリティ
		m_skill_one_data = new SkillOneData[skill_data_length];
		m_soldier_skill_data = new ClHeroSkillData[skill_data_length];
		m_skill_attack_data = new AttackData[skill_data_length];
		m_random_passive_idx = new List<int>();
		m_random_passive_skill = new List<ClHeroSkillData>();
		for( int i = 0 ; i < skill_data_length ; i++ ) 
		{
			SkillOneData skill_one_data_set = null;
			if( i == TOKUSEI_SKILL_IDX )
				skill_one_data_set = skill_one_data_tokusei;
			else
				skill_one_data_set = skill_one_data[i];
			m_skill_one_data[i] = skill_one_data_set;
			// A skill_id of 0 leaves the skill and attack slots null, so the later null checks
			// skip this slot.
			if( m_skill_one_data[i].skill_id == 0 )
			{	// 未設定のスキルがある
				continue;
			}
			m_soldier_skill_data[i] = DataTableManager.GetData<ClHeroSkillData>( skill_one_data_set.skill_id );
			// An attack_id of 0 leaves m_skill_attack_data[i] null, and CheckSkill reports that
			// for slot 0.
			if( m_soldier_skill_data[i].attack_id != 0 )
			{
				m_skill_attack_data[i] = DataTableManager.GetData<AttackData>( m_soldier_skill_data[i].attack_id );
			}
		}
		// CheckSkillが行われるタイミングがInitの前なので、ここでチェック
		CheckSkill();
	}

	// スキル情報のチェックを行う
	public void CheckSkill()
	{
		// Null slots are skipped. Slot 0 is checked for an active type and an attack row, and the
		// other slots are checked for not being active.
		for( int i = 0 ; i < m_soldier_skill_data.Length ; i++ ) 
		{
			if( m_soldier_skill_data[i] == null )
				continue;
			if( i == ACTIVE_SKILL_IDX )
			{
				if( !IsActiveSkill( m_soldier_skill_data[i].skill_type ) )
				{
					BtlFunc.DEBUG_WARNING("アクティブスキルじゃない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = "+ m_skill_one_data[i].skill_id );
					BtlFunc.DEBUG_BREAK();
				}
				if( m_skill_attack_data[i] == null )
				{
					BtlFunc.DEBUG_WARNING("アクティブスキルに攻撃IDがついていない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = "+ m_skill_one_data[i].skill_id );
					BtlFunc.DEBUG_BREAK();
				}
				continue;
			}
			if( IsActiveSkill( m_soldier_skill_data[i].skill_type ) )
			{
				BtlFunc.DEBUG_WARNING("パッシブスキルじゃない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = "+ m_skill_one_data[i].skill_id );
				BtlFunc.DEBUG_BREAK();
			}
		}
	}
																			
	// 初期化
	public void Init()
	{
		// With no active skill, the timers keep their previous values (zero on a fresh instance).
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] != null )
		{
			m_skill_timer = 0f;
			m_wait_timer = m_soldier_skill_data[ACTIVE_SKILL_IDX].first_wait_time;
		}
		m_skill_req = false;
		m_skill_cursor_idx = -1;

		m_skill_ready_ok = false;
		m_first_wait_draw_off = false;
		// Both timers go through SetSkillTimer so that the ready flag and the one-frame minimum of
		// m_skill_timer are applied in one place.
		SetSkillTimer( m_skill_timer, m_wait_timer, true );

		// 発動が出来ないかどうか確認
		m_active_not_use = ( CheckSkillTarget() != CHECK_SKILL_TARGET_TYPE.OK );
	}

	/// <summary>
	/// Example: wait 0 and skill 0 set the ready flag and the draw-off flag, then m_skill_timer
	/// becomes one frame. With wait 3, ready stays false and m_skill_timer still becomes one frame.
	/// </summary>
	public void SetSkillTimer( float skill_timer, float wait_timer, bool draw_off )
	{
		m_skill_timer = skill_timer;
		m_wait_timer = wait_timer;

		if( m_wait_timer <= 0.0f ) 	m_first_wait_draw_off = draw_off;
		if( m_wait_timer <= 0.0f && m_skill_timer <= 0.0f ) 
		{	// ドクロモードにしておく
			m_skill_ready_ok = true;
			m_first_wait_draw_off = true;
		}
		else 
		{
			m_skill_ready_ok = false;
		}

		if( m_skill_timer <= 0.0f ) 
		{	// スキルの略称表示を戻しておく
			// The one-frame remainder makes Exec's interval branch run once more and reach the
			// ready transition, which sets the cursor and the skill button.
			m_skill_timer = BtlFunc.GetFrameTime();
		}
	}

	//////////////////////////////////////////////////
	//	スキル発動
	//////////////////////////////////////////////////
	static public bool IsActiveSkill( BTL_SKILL_TYPE skill_type ) 
	{
		// Only these two skill types count as active. Every other type is treated as passive by
		// CheckSkill.
		if( skill_type == BTL_SKILL_TYPE.ACTIVE_SELF || 
			skill_type == BTL_SKILL_TYPE.ACTIVE_PLAYER )
		{
			return true;
		}
		return( false ); 
	}

	/// <summary>
	/// The out parameter is reset to NONE first, so callers get NONE whenever this returns false.
	/// </summary>
	public bool IsRequestMotion( ref BTL_MOTION motion )
	{
		bool ret = false;
		motion = BTL_MOTION.NONE;
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] != null && IsActiveSkill( m_soldier_skill_data[ACTIVE_SKILL_IDX].skill_type ) && m_skill_req && m_soldier_skill_data[ACTIVE_SKILL_IDX].motion != BTL_MOTION.NONE )
		{
			motion = m_soldier_skill_data[ACTIVE_SKILL_IDX].motion;
			ret = true;
		}
		return( ret );
	}

	// チャージタイム中にwait_timeをへらしていく
	public void Exec()
	{
		// The countdown pauses while a request is pending or when Init found that the skill cannot
		// fire.
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] == null )
		{	// スキルを持っていない
			return;
		}
		if( IsActiveSkill( m_soldier_skill_data[ACTIVE_SKILL_IDX].skill_type ) && m_skill_req == false && m_active_not_use == false )
		{
			if( m_wait_timer > 0.0f )
			{
				// The drain is scaled by the owner's reload rate: at rate 2, a 3-second wait ends
				// after 1.5 seconds.
				m_wait_timer -= BtlFunc.GetFrameTime() * m_owner.GetSkillReloadRate();
			}
			else if( m_skill_timer > 0.0f )
			{
				// This branch is reached only once the wait timer is at or below zero, so the
				// interval always follows the first wait.
				m_skill_timer -= BtlFunc.GetFrameTime() * m_owner.GetSkillReloadRate();
				if( m_skill_timer <= 0.0f )
				{
					m_skill_ready_ok = true;

					// すてーてす確定。戦闘開始から準備完了と共に有効になる
					if( BtlFunc.IsPlayer( m_owner.m_pl_idx ) ) 
					{
						// The cursor index is stored so that DisableSkillCursor or SetSkillReq can
						// release it later. A value of -1 means none is held.
						m_skill_cursor_idx = BtlMain.GetBtlMain().m_sprite_manager.SetSkillCursor( m_owner );
						m_first_wait_draw_off = false;

						if( TestDefine.TEST_MODE == false )
							BtlUI.Instance.shipSelector.SetSkillButton(m_owner.m_my_ship_idx, m_owner.m_team_idx, true);
					}
				}
			}
			else if( m_soldier_skill_data[ACTIVE_SKILL_IDX].skill_type == BTL_SKILL_TYPE.ACTIVE_PLAYER &&
					CheckTargetSkill( m_owner.m_tgt_object ) )
			{	// このスキルは、チャージ完了したら、即発動
				// Reached only when both timers are at or below zero. SetSkillReq restarts the
				// interval, so the skill fires once per charge.
				SetSkillReq();
			}
		}
	}

	// スキルボタン表示ON/OFFチェックと表示情報更新
	public void CheckAndSetSkillButton()
	{

		// Runs only for player units whose skill is ready. The button effect is changed only when
		// IsSkillConditionOK differs from the button's current active state.
		if( m_skill_ready_ok && BtlFunc.IsPlayer( m_owner.m_pl_idx ) )
		{
			bool btn_active = m_owner.IsSkillConditionOK();

			if( btn_active != BtlUI.Instance.shipSelector.IsSkillButtonActive( m_owner.m_my_ship_idx, m_owner.m_team_idx ) ) 
			{
				BtlUI.Instance.shipSelector.SetSkillButtonEff( m_owner.m_my_ship_idx, m_owner.m_team_idx, btn_active );					
			}
		}
	}

	public void DisableSkillCursor()
	{
		// The -1 sentinel makes repeated calls harmless.
		if( m_skill_cursor_idx != -1 ) 
		{
			BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursor( m_skill_cursor_idx );
			m_skill_cursor_idx = -1;
		}
	}

	public bool IsSkillReady()
	{
		return( m_skill_ready_ok );
	}

	public void SetSkillReq()
	{
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] == null )
		{	// スキルを持っていない
			return;
		}
		if( m_skill_one_data[ACTIVE_SKILL_IDX].skill_id != 0 )
		{
			// The recharge restarts from the full interval as soon as the request is made;
			// ResetSkill sets the same value again when the motion ends.
			m_skill_timer = m_soldier_skill_data[ACTIVE_SKILL_IDX].interval;
			m_skill_req = true;
			m_skill_ready_ok = false;
			if( m_skill_cursor_idx != -1 ) 
			{	// キャンセルする
				BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursor( m_skill_cursor_idx );
				m_skill_cursor_idx = -1;
			}
		}
	}
	
	public bool IsActiveSkillMotion( BTL_MOTION motion_id ) 
	{
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] == null )
		{	// スキルを持っていない
			return( false );
		}
		if( motion_id == m_soldier_skill_data[ACTIVE_SKILL_IDX].motion ) 
		{
			return( true );
		}
		return( false );
	}
	
	/// <summary>
	/// True only while a request is pending and the given motion is the active skill's motion.
	/// Callers use this to decide when to call ResetSkill.
	/// </summary>
	public bool IsResetSkill( BTL_MOTION motion_id ) 
	{
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] == null )
		{	// スキルを持っていない
			return( false );
		}
		return( m_skill_req == true && IsActiveSkillMotion( motion_id ) );
	}
	
	public void ResetSkill()
	{
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] == null )
		{	// スキルを持っていない
			return;
		}
		// Clearing the request lets Exec resume the interval countdown.
		m_skill_req = false;
		m_skill_timer = m_soldier_skill_data[ACTIVE_SKILL_IDX].interval;
	}
												
	public bool CheckTargetSkill( BtlObject tgt_obj ) 
	{
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX] == null )
		{	// スキルを持っていない
			return false;
		}
		// need_target 1 requires a non-null target. Any other value passes without one.
		if( m_soldier_skill_data[ACTIVE_SKILL_IDX].need_target == 1 )
		{	// ターゲットは攻撃想定
			if( tgt_obj != null )
			{	// ターゲットがいるので、発動
				return true;
			}
		}
		else
		{	// ターゲット関係無し
			return true;
		}
		return false;
	}
					
	// パッシブスキルの設定を行う
	public void SetPassiveSkillAll()
	{
		// スキルを数だけ回す。
		for( int i = 0 ; i < m_soldier_skill_data.Length ; i++ ) 
		{	// パッシブスキルの処理を行う
			// Slot 0 is excluded, along with slots that fail the awaken or level restriction.
			if( m_soldier_skill_data[i] != null && i != ACTIVE_SKILL_IDX && CheckSkillRestrictOK( i ) == true )
			{	
				// Each slot gets a fresh counter, so every slot's sub-skill chain has its own
				// budget of SUB_SKILL_COUNT.
				int tmp_sub_skill_count = 0;
				SetPassiveSkillOne( m_soldier_skill_data[i], ref tmp_sub_skill_count );
			}
		}
	}
				
	private void SetPassiveSkillOne( ClHeroSkillData skill_data, ref int sub_skill_count )
	{
		for( int i = 0 ; i < skill_data.passive_data.Length ; i++ ) 
		{	// 効果を全部展開
			var passive_data = skill_data.passive_data[i];
			if( passive_data == null )	continue;
			// An entry with no passive type and a status change of 0 does nothing, so the target
			// search is skipped for it.
			if( passive_data.passive_type == PASSIVE_SKILL_TYPE.NONE && passive_data.passive_status_change == 0 )
			{	// 効果ナシ
				continue;
			}

			// 対象の検出 HERO内のchara構造体を直接いじるのがよろしくないので、
			// パッシブ設定を持たせる構造にする BtlCharaUnit.GetPassiveIdx.
			
			BtlObject[] tgt_obj_tbl = BtlTargetSearch.SearchPassiveSkillBtlObject( passive_data.passive_tgt, m_owner );
			
			for( int j = 0 ; j < tgt_obj_tbl.Length ; j++ ) 
			{
				if( tgt_obj_tbl[j] == null )	continue;
				// One entry can both apply a passive effect and inflict a status change on the
				// same target.
				if( passive_data.passive_type != PASSIVE_SKILL_TYPE.NONE )
				{	// パッシブ効果を適応する
					tgt_obj_tbl[j].SetPassiveEffect( passive_data.passive_type, passive_data.passive_value );

					// The status-change display and text are skipped in test mode, but the effect
					// is still applied.
					if( TestDefine.TEST_MODE == false )
					{
						BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set( tgt_obj_tbl[j], passive_data.passive_type, passive_data.passive_value );
						BtlUI.Instance.defeatInfo.RequestStatusChangeText( tgt_obj_tbl[j], passive_data.passive_type, passive_data.passive_value, 1.0f );
					}
				}
				if( passive_data.passive_status_change != 0 )
				{	// ステータス異常を適応する
					tgt_obj_tbl[j].SetStatusChange( passive_data.passive_status_change, m_owner );
				}
			}
		}
				
		// サブスキル
		if( skill_data.sub_skill_id != 0 )
		{
			// The counter is shared by ref across the recursion. With five chained sub-skills the
			// count reaches 5, and a sixth link logs a warning instead of being applied.
			if( sub_skill_count < SUB_SKILL_COUNT )
			{
				sub_skill_count ++;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				SetPassiveSkillOne( sub_skill_data, ref sub_skill_count);
			}
			else
			{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}

	//////////////////////////////////////////////////
	// 城のスキル
	//////////////////////////////////////////////////
	public bool IsSkillReloading()
	{
		// After Init, m_skill_timer holds at least one frame, so this reports reloading until Exec
		// drains it.
		if( m_skill_timer > 0.0f || m_wait_timer > 0.0f ) 
		{
			return true;
		}
		return false;
	}

	// リロードの進捗率を返す
	public float GetReloadAmount()
	{
		float max_skill_timer = 0.0f;
		float left_rate = 0.0f;

		if (m_soldier_skill_data[ACTIVE_SKILL_IDX] != null)
		{
			if (m_wait_timer > 0.0f)
			{
				// During the first wait, progress is measured against first_wait_time. Afterwards
				// it is measured against interval.
				max_skill_timer = m_soldier_skill_data[ACTIVE_SKILL_IDX].first_wait_time;
				if (max_skill_timer > 0.0f)
				{
					left_rate = 1.0f - (m_wait_timer / max_skill_timer);
				}
			}
			else
			{
				max_skill_timer = m_soldier_skill_data[ACTIVE_SKILL_IDX].interval;
				if (max_skill_timer > 0.0f)
				{
					// Example: an interval of 10 with 2.5 left gives 1 - 0.25 = 0.75. A zero
					// maximum leaves the result at 0.
					left_rate = 1.0f - (m_skill_timer / max_skill_timer);
				}
			}
		}
		return left_rate;
	}

	// スキルを即発動させる
	public void SetShipSkillAttack()
	{
		ClHeroSkillData skill_data = m_soldier_skill_data[ACTIVE_SKILL_IDX];
		if( skill_data == null )	return;
        // An index of -1 means the active skill has no ship attack.
        if (skill_data.ship_skill_attack_idx == -1) return;
		
		if( m_owner.CheckShipDead( m_owner.m_pl_idx, m_owner.m_my_ship_idx ) == false ) 
		{
			Ship my_ship = m_owner.GetBtlPlayer( m_owner.m_pl_idx).m_ship[m_owner.m_my_ship_idx];
			my_ship.SetSkillAttack( skill_data.ship_skill_attack_idx, m_owner.IsNoTimeStop() );

			// The skill manager is notified only in no-time-stop mode, matching the flag passed to
			// SetSkillAttack.
			if (m_owner.IsNoTimeStop()) BtlMain.GetBtlMain().m_skill_manager.SetNoTimeStopHit();
		}
	}

	// パッシブスキルの通常攻撃を有効化
	// 戻り値は成功、失敗
	// 外部からは SoldierChara の
	//   SetPassiveNormalActiveSkill() を参照
	public int CalcPassiveSkillNormalAttackIDIdx()
	{
		int passive_normal_attack_id_idx = -1;
		m_random_passive_idx.Clear();
		// Every slot is considered, including slot 0, if it passes the restriction check, has a
		// passive attack id and that attack can hit the current target.
		for( int i = 0 ; i < m_soldier_skill_data.Length ; i++ ) 
		{
			ClHeroSkillData skill_data = m_soldier_skill_data[i];
			if( skill_data == null )	continue;
			if( CheckSkillRestrictOK( i ) == false )	continue;
			if( skill_data.psv_atk_id == 0 )	continue;
			
			AttackData attack_data = DataTableManager.GetData<AttackData>( skill_data.psv_atk_id );
			if( CheckSkillTargetOK( attack_data, m_owner.m_tgt_object ) == false )	continue;

			// psv_atk_prob is a percentage: a value of 30 passes on rolls 0 through 29.
			int rand = BtlFunc.BTL_RAND_I() % 100;
			if( rand < skill_data.psv_atk_prob )
			{
				m_random_passive_idx.Add(i);
			}
		}
		if( m_random_passive_idx.Count > 0 ) 
		{
			// One slot is picked uniformly among those that passed. The result is that slot's
			// index, or -1 when none passed.
			int idx = BtlFunc.BTL_RAND_I() % m_random_passive_idx.Count;
			passive_normal_attack_id_idx = m_random_passive_idx[idx];
		}
		return passive_normal_attack_id_idx;
	}

	// 戻り値はキャノン設定するインデックス List<int>
	// 主砲の配列番号をリストで返す
	// 外部からは Ship の
	//  CalcPassiveSkillCannoneerShotIdx() を参照
	// 0~がメインウエポン必殺（SP攻撃）を区別しないのは意図的.対象とするものが分かれば一緒のほうが良いだろう
	public void CalcPassiveSkillCannoneerShotIdx( List<int> passive_shot_idx )
	{
		m_random_passive_skill.Clear();
		Ship my_ship = m_owner.GetMyShip();
		if( my_ship == null )	return;
		BtlObject basic_fcl = my_ship.GetBasicFacility();
		ShipObject basic_ship_obj = basic_fcl as ShipObject;
		// Each slot's psv_ship_weapon_idx indexes the core facility's psv_skill_weapon_id table,
		// and a weapon id of 0 skips the slot.
		for( int i = 0 ; i < m_soldier_skill_data.Length ; i++ ) 
		{
			ClHeroSkillData skill_data = m_soldier_skill_data[i];
			if( skill_data == null )	continue;
			if( CheckSkillRestrictOK( i ) == false )	continue;
			if( skill_data.psv_ship_weapon_idx == -1 )	continue;
			// アクティブ戦艦のコアオブジェクトから
			if( basic_ship_obj == null )	continue;
			int wepn_id = basic_ship_obj.m_cl_ship_obj_data.psv_skill_weapon_id[ skill_data.psv_ship_weapon_idx ];
			if( wepn_id == 0 )	continue;
			ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>( wepn_id );
			if( weapon_data == null )	continue;
			AttackData attack_data = DataTableManager.GetData<AttackData>( weapon_data.attack );
			
			// Targets are checked against the ship's target object, not the hero's own target.
			BtlObject tgt_object = m_owner.GetMyShipTargetObject();
			if( CheckSkillTargetOK( attack_data, tgt_object ) == false )	continue;
			int rand = BtlFunc.BTL_RAND_I() % 100;

			if( rand < skill_data.psv_ship_weapon_prob )
			{
				m_random_passive_skill.Add(skill_data);
			}
		}
		if( m_random_passive_skill.Count > 0 ) 
		{
			int idx = BtlFunc.BTL_RAND_I() % m_random_passive_skill.Count;

		    int tmp_sub_skill_count = 0;
			// The caller's list is appended to, not cleared. The chosen skill adds its weapon
			// index, then each sub-skill in its chain adds one.
			SetPassiveSkillCannoneerShotIdxSub( passive_shot_idx, m_random_passive_skill[idx], ref tmp_sub_skill_count );
			ClHeroSkillData cl_data = m_random_passive_skill[idx];
			// The skill name is read through the key id of the chosen skill and shown as
			// passive-skill text for this owner.
			string skill_name = BaseDataManager.GetBaseData().heroSkillList[cl_data.key.id].name;
		    BtlUI.Instance.defeatInfo.SetPassiveSkillText(m_owner.m_pl_idx, m_owner.m_name, skill_name);
		}
	}
	
	private void SetPassiveSkillCannoneerShotIdxSub(  List<int> passive_shot_idx, ClHeroSkillData skill_data, ref int sub_skill_count )
	{
		if( skill_data == null )	return;
		// The index is added before the chain depth is checked, so every visited skill contributes
		// one entry.
		passive_shot_idx.Add( skill_data.psv_ship_weapon_idx );
		if( skill_data.sub_skill_id != 0 )
		{
			if( sub_skill_count < SUB_SKILL_COUNT )
			{
				sub_skill_count ++;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				SetPassiveSkillCannoneerShotIdxSub( passive_shot_idx, sub_skill_data, ref sub_skill_count);
			}
			else
			{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}
	
	private bool CheckSkillTargetOK( AttackData attack_data, BtlObject tgt_object )
	{
		if( attack_data == null )	return false;
		if( tgt_object == null )	return false;
		bool ret = false;
		// Every non-zero hit slot up to ATTACK_HIT_ONE_MAX is tried. The first one whose search
		// parameters accept the target returns true.
		for( int i = 0 ; i < ( int )BtlDef.ATTACK_HIT_ONE_MAX ; ++i )
		{
			if( attack_data.hit[ i ] == 0 )	continue;
			AttackHitData attack_hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ i ] );
			// The search parameters are written into a shared static work buffer, so each call
			// overwrites the previous contents.
			BtlTargetSearch.CalcSearchParam( ref BtlTargetSearch.s_work_search_param, BtlFunc.GetHitTgtString(attack_hit_data.hit_target), attack_data.fly_hit );
			if( BtlTargetSearch.IsTarget( BtlTargetSearch.s_work_search_param, m_owner, tgt_object ) == true ) 
			{
				ret = true;
				break;
			}
		}
		return ret;
	}
	
	
	// スキルが発動できるか検査。
	public bool CheckSkillRestrictOK( int idx ) 
	{
		if( idx < 0 )
		{	// この状況発生しません。
			return false;
		}
		
		// 登録されてて解放済みのもののみ発動OK
		// 章進行後は解放済みに
		if( m_skill_one_data[idx].awaken == 1 && m_owner.m_awaken == false )	return false;
		if( m_skill_one_data[idx].level > m_owner.m_unit_data.lv )	return false;
		
		return true;
	}
	
	// CREW以外には存在しないので「LINKED_CLOUD_SHIP」は判定していない
	public bool IsCannoneerActiveSkill()
	{
		ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
		if( skill_data == null )	return false;
		// A ship attack index of -1 marks a hero skill rather than a ship weapon skill.
		if( skill_data.ship_skill_attack_idx == -1 )	return false;
		return true;
	}
	
	public static bool IsRotSkillOK( ClHeroSkillData skill_data, AttackData attack_data )
	{
		if( attack_data == null )	return false;
		if( skill_data == null )	return false;
		AttackFlyData attack_fly_data;
		var is_fly = BtlObject.IsFlyAttack( out attack_fly_data, attack_data );
		// Fly attacks that pick targets by max or min HP or distance are never rotated.
		if( is_fly == true )
		{	// 特定ラインじゃないと回転しない
			string tgt_type_str = BtlFunc.GetFlyTgtTypeString( attack_fly_data.tgt_type );
			if( tgt_type_str.Contains("MAX_HP") || 
				tgt_type_str.Contains("MIN_HP") ||
				tgt_type_str.Contains("MAX_DISTANCE") ||
				tgt_type_str.Contains("MIN_DISTANCE") )
			{
				return false;
			}
		}
		// Line-shaped ranges always allow rotation.
		if( skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT	|| 
			skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ || 
			skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || 
			skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ || 
			skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD)
		{	// ライン形状はOK
			return true;
		}
		else if( skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT && attack_data.hit[0] != 0 )
		{	// 原点がずれているのは回転OK
			AttackHitData attack_hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[0] );
			// Example: off_x -1.5 and off_z 0 sum to 1.5, so the offset circle rotates. A centred
			// circle (sum 0) does not.
			float off_sum = 0.0f;
			off_sum += BtlFunc.BtlAbsF( attack_hit_data.off_x );
			off_sum += BtlFunc.BtlAbsF( attack_hit_data.off_z );
			if( off_sum > 0.0f )
			{	// 原点がずれているので回転OK
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only for fly attacks whose target type string contains ALL or RANDOM.
	/// </summary>
	public static bool IsRotFlyObjectTarget( AttackData attack_data )
	{
		if( attack_data == null )	return false;
		AttackFlyData attack_fly_data;
		var is_fly = BtlObject.IsFlyAttack( out attack_fly_data, attack_data );
		if( is_fly == true )
		{	// 特定ラインじゃないと回転しない
			string tgt_type_str = BtlFunc.GetFlyTgtTypeString( attack_fly_data.tgt_type );
			if( tgt_type_str.Contains("ALL") )
			{
				return true;
			}
			else if( tgt_type_str.Contains("RANDOM") )
			{
				return true;
			}
		}
		return false;
	}

	// アクティブスキルを飛ばす
	public void CalcFlyAttackRotY( ref float rot_y )
	{
		// rot_y is left unchanged unless IsRotSkillOK allows rotation, in which case it becomes
		// the owner's Y rotation.
		AttackData attack_data = m_skill_attack_data[ ACTIVE_SKILL_IDX ];
		ClHeroSkillData skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
		if( IsRotSkillOK( skill_data, attack_data ) )
			rot_y = m_owner.GetRotY();
	}
	
	public enum CHECK_SKILL_TARGET_TYPE
	{
		OK = 0,
		NO_TARGET,
		NO_SHIP_OBJ
	}
	
	/// <summary>
	/// Non-ship skills always return OK. A missing ship, core facility or skill row, or a failed
	/// weapon-skill check, returns NO_SHIP_OBJ. Init stores a non-OK result in m_active_not_use.
	/// </summary>
	public CHECK_SKILL_TARGET_TYPE CheckSkillTarget() 
	{
		if( m_owner.m_skill_controller.IsCannoneerActiveSkill() == false ) 
		{	// 戦艦のアクティブスキルじゃないので常にOK
			return CHECK_SKILL_TARGET_TYPE.OK;
		}
       
        Ship my_ship = m_owner.GetMyShip();
        if (my_ship == null) return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
        BtlObject basic_fcl = my_ship.GetBasicFacility();
        ShipObject basic_ship_obj = basic_fcl as ShipObject;
        ClHeroSkillData skill_data = m_owner.m_skill_controller.GetActiveSkill();
        if (skill_data == null ) 
		{	// スキルデータないので無効
            return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
        }
        if (basic_ship_obj == null) 
		{	// 無効
            return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
        }
						
		if( basic_ship_obj.CheckWeaponSkill( skill_data.ship_skill_attack_idx ) == false )
		{	// 条件に合致しないので無効
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
		}
        return CHECK_SKILL_TARGET_TYPE.OK;
    }

	public ClHeroSkillData GetActiveSkill()
	{
		return( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] );
	}

	// アクティブスキルの予待ち攻撃を探す
	public AttackData GetActiveSkillAttackData()
	{
		ClHeroSkillData skill_data = GetActiveSkill();
		if( skill_data == null )	return null;
		// Ship weapon skills resolve their attack through the ship's weapon skill. Other skills
		// use the attack row cached by Load. Both paths return null when nothing resolves.
		if( IsCannoneerActiveSkill() )
		{	// こっち持ちがCrewだけ
			Ship ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx, m_owner.m_my_ship_idx );
			ShipObjectWeaponSkill wepn = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
			// wepnがnullは、発動できない乗員である。
			if( wepn != null )
				return DataTableManager.GetData<AttackData>( wepn.m_wepn_data.attack );
		}
		else if( m_skill_attack_data[ ACTIVE_SKILL_IDX ] != null )
		{
			return m_skill_attack_data[ ACTIVE_SKILL_IDX ];
		}
		return null;
	}
}
