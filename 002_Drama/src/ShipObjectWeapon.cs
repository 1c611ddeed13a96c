/*
 * Runs a ship object's weapon: the weapon counts down an attack timer, keeps or finds a target,
 * waits for the weapon rotation to turn the muzzle, then fires flying objects through the battle's
 * fly manager or runs a direct hit check. Load reads the weapon and attack tables and builds the
 * WeaponRotation. Init must run after Load, because it resets the timers and calls
 * SetupAttackShot, which picks the find step, the attack step and the firing-angle function once
 * from m_fly_atk and use_find_tgt. Each shot is deferred through m_weapon_rotaion.Ready: its
 * callback spawns projectiles or checks the hit, plays motion, effects and sound, and ends in
 * SetAttacked, which restarts the timer. While the timer runs, cannoneer heroes are turned and put
 * into their motion just before the shot, and they may queue passive-skill shots that ExecAttack
 * fires instead of the normal shot.
 */
using UnityEngine;

using System.Collections.Generic;

using System;


//==================================================================================================
public class ShipObjectWeapon : ShipObjectComponent
{
	/// <summary>
	/// Init subtracts the rotation time from this value to get m_cannoer_motion_time, so a weapon
	/// that must turn starts its cannoneer motion later by the length of the turn that runs after
	/// the timer reaches zero.
	/// </summary>
	private const float		CANNONEER_MOT_TIME_BASE			= 0.75f;		// 砲撃手モーション再生開始時間を取るためのタイマー。(発射予約間隔が１秒の場合珠座から見て 1.0 - 0.75 秒 = 0.25秒前から)
	
	/// <summary>
	/// After a failed search, AttackShot_FindTarget converts this to seconds and puts it in
	/// m_find_timer, so the search does not repeat every frame.
	/// </summary>
	private const int		FIND_INTERVAL_FRAME				= 30;			// ターゲットが見つからなかったときに検索し直すインターバルフレーム数。	


	/// <summary>
	/// -1 means no target mark is held; ObjectDestroy resets the sprite mark and sets this back to
	/// -1.
	/// </summary>
	[SerializeField] private int                m_tm_idx;					// ターゲットマークの配列のインデックス
	[SerializeField] private BtlObject          m_old_tgt_obj;              // 以前の攻撃ターゲット
	/// <summary>
	/// Set in CalcCannoneerMotion and cleared by SetAttacked, so the cannoneer motion is triggered
	/// only once per attack cycle.
	/// </summary>
	[SerializeField] private bool				m_cannoneer_mot_flag;		// 砲撃手モーション用フラグ。true:すでに発生させた。


	public int									m_weapon_id;				// 武器ID
	public ShipObjectWeaponData					m_wepn_data;				// 砲撃データ
	public AttackData							m_atk_data;					// 使用する攻撃力演出データ
	public BtlObject							m_attack_target;			// 攻撃ターゲット

	/// <summary>
	/// Seconds left before the next shot; IsAttackReadyOK counts it down, Init sets it to 1.0 and
	/// each shot sets it to GetAttackTime().
	/// </summary>
	public float								m_attack_timer;				// 攻撃タイマー


	// パッシブスキルによって増えた発射予約
	public List<System.Action>					m_eventPassiveShot;			// 砲撃完了後次の砲撃を呼ぶためのイベント（パッシブスキルで発生する砲撃用）
	/// <summary>
	/// Holds indexes into m_eventPassiveShot, filled by the cannoneer's skill controller in
	/// CalcCannoneerMotion; ExecAttack runs each indexed action and then clears this list.
	/// </summary>
	public List<int>							m_passive_shot_idx;			// 撃つ必要のあるパッシブスキルの攻撃インデックス


	public bool									m_fly_atk;					// 飛ばす攻撃フラグ
	/// <summary>
	/// Reset to -1 before each flying shot; SetFirstFlyIdx keeps only the first index the fly
	/// manager returns after that.
	/// </summary>
	public int									m_first_fly_idx;			// 発生させた攻撃のインデックス


	protected WeaponRotation					m_weapon_rotaion;			// 武器回転

	/// <summary>
	/// A single instance reused by GetTargetGetData, so every caller receives the same object;
	/// SetFlyObject and CalcFlyRotY change its range fields, and the next GetTargetGetData call
	/// overwrites them.
	/// </summary>
	private TargetGetData						m_last_tgt_get_data;		// ターゲット取得用データ保存用 


	private float								m_cannoer_motion_time;		// 砲撃手モーション用時間
	private float								m_find_timer;				// 目標ターゲットを見つけるためのタイマー
	
	/// <summary>
	/// Chosen in SetupAttackShot; called when a shot starts and when cannoneers are turned before
	/// the shot.
	/// </summary>
	private System.Func<float>					m_CalcAtkTargetRotY;		// 発射したときのオブジェクトの回転Y角度
	
	private System.Action						m_AttackShot_Find;			// AttackShot() のターゲット見つける処理
	/// <summary>
	/// AttackShot calls m_AttackShot_Find first and m_AttackShot_Attack second.
	/// </summary>
	private System.Action						m_AttackShot_Attack;		// AttackShot() の攻撃開始処理


	/// <summary>
	/// Used only by direct attacks: motion, effects and sound play once, and if CalcAttackHit
	/// reports no hit, later attempts repeat only the hit check until a hit sets this flag again.
	/// </summary>
	private	bool								m_atk_mot_flg;				// 攻撃モーション再生フラグ
	/// <summary>
	/// Read from define data in Init; scales the cannoneer's attack speed in GetAttackTime.
	/// </summary>
	private	float								hero_cannon_atk_spd_coefficient;	// 英雄の砲撃速度影響係数
		
	
	// CTOR
	//------------------------------------------------------
	public ShipObjectWeapon()
	{
	}

	// 武器ＩＤを設定
	//------------------------------------------------------
	public void SetWeaponID( int weapon_id )
	{
		// Must be called before Load, which expects a positive ID.
		m_weapon_id = weapon_id;
	}


	// ロード時に実行される関数
	//------------------------------------------------------
	public override void Load()
	{
		base.Load();
		
		// These lists exist only after Load, and AddPassiveShot and ExecAttack rely on them.
		m_eventPassiveShot = new List<Action>();
		m_passive_shot_idx = new List<int>();

		m_last_tgt_get_data = new TargetGetData();

		// A non-positive ID triggers a debug break, but loading still continues.
		if( m_weapon_id <= 0 )						{ BtlFunc.DEBUG_BREAK(); }


		// 砲撃データ
		//----------------------------------------------------------
		{
			m_wepn_data = DataTableManager.GetData<ShipObjectWeaponData>(m_weapon_id);
			
			// An attack ID of 0 means the weapon has no attack; m_atk_data then stays unset, and
			// ExecAttack and StopEffect return early on this same check.
			if( m_wepn_data.attack != 0 )
			{
				m_atk_data = DataTableManager.GetData<AttackData>( m_wepn_data.attack );
				// The attack counts as a flying attack when any of its fly slots is nonzero.
				m_fly_atk = IsFlyAttack( m_atk_data );
				
				if( m_fly_atk && BtlMain.GetBtlMain() != null )
				{
					// Registers the flying attack with the fly manager for this player index, and
					// only when a battle main exists.
					BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID( m_atk_data, m_pl_idx );
				}
			}
		}

		// The rotation receives the muzzle-turning callback and its frame count, which is 0 when
		// the turn type is NONE.
		m_weapon_rotaion = new WeaponRotation( ChangeMuzzleDirection, GetWeaponRotationFrameTime() );
	}

	// 初期化時に実行される関数
	//------------------------------------------------------
	public override void Init( int ship_idx )
	{
		m_attack_timer = 1.0f;
		m_find_timer = 0.0f;
		m_attack_target = null;
		m_tm_idx = -1;
		m_old_tgt_obj = null;
		m_cannoneer_mot_flag = false;
		m_atk_mot_flg = true;
		
		// Takes a fresh attack unique value for the ship object.
		m_ship_obj.m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		
		hero_cannon_atk_spd_coefficient	= BaseDataManager.GetDefineData( DefineDataType.HERO_CANNON_ATK_SPD_COEFFICIENT );

		{
			// GetWeaponRotationFrameTime is virtual, so subclass frame counts apply here: 20
			// frames for monsters and 0 for skills.
			m_cannoer_motion_time = CANNONEER_MOT_TIME_BASE - BtlFunc.ChangeFrame2Sec( GetWeaponRotationFrameTime(), BtlDef.EXCEL_FRAME_RATE );

			m_weapon_rotaion.Init();
		
			// Needs m_fly_atk and m_wepn_data, which Load sets.
			SetupAttackShot();
		}
	}
	
	// フレーム毎に実行される関数
	//------------------------------------------------------
	public override void Exec()
	{
		// While the AI is stopped, the attack timer does not count down and the rotation does not
		// advance.
		if( !m_ship_obj.IsNotAiStop() )			{ return; }

		BtlFunc.PROFILE_START( "SHIP OBJECT WEAPON ATTACK", BtlFunc.PROFILE_LV_DETAIL );
		{
			// ExecAttack may start a turn through Ready; ExecWeaponRotation then runs the
			// rotation's step in the same frame.
			ExecAttack();
			ExecWeaponRotation();
		}
		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );
	}

	// オブジェクト破棄
	//------------------------------------------------------
	public override void ObjectDestroy()
	{
		if( m_tm_idx != -1 )
		{
			BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark( m_tm_idx );
			m_tm_idx = -1;
		}
		
		StopEffect();
	}

	// ターゲットが存在するかどうか
	//------------------------------------------------------
	public override bool ExistTarget()
	{
		// A target counts only while it is alive; if this weapon cannot hit moving ships and the
		// target belongs to a ship (both indexes above -1), a moving ship makes the target count
		// as absent.
		if( m_attack_target != null && m_attack_target.IsLive() )
		{
			// 移動船 かつ 砲撃側が砲撃中に移動攻撃が不可
			if( !GetAtkMovingShip() && m_attack_target.m_ship_pl_idx > -1 && m_attack_target.m_ship_idx > -1 )
			{
				Ship s = BtlMain.GetBtlMain().GetShip( m_attack_target.m_ship_pl_idx, m_attack_target.m_ship_idx );
				
				if( s.IsMove() )											{ return false; }
			}

			return true;
		}

		return false;
	}
	
	// ターゲット種類を取得
	//------------------------------------------------------
	private BTL_TGT_TYPE GetTargetType()
	{
		BTL_TGT_TYPE	tgt_type;
		
		// A forced target type on the ship object overrides the table value unless it is NONE.
		if( m_ship_obj.m_force_tgt_type == BTL_TGT_TYPE.NONE )
		{
			tgt_type	= m_wepn_data.tgt_type;
		}
		else
		{
			tgt_type	= m_ship_obj.m_force_tgt_type;
		}
		
		return tgt_type;
	}
	
	// ターゲット取得データを取得
	//------------------------------------------------------
	public TargetGetData GetTargetGetData( bool use_fly_data_range = false )
	{
		m_last_tgt_get_data.atk_type			= m_ship_obj.GetAttackType();
		m_last_tgt_get_data.atk_move_type		= BTL_MOVE_TYPE.SHIP_OBJ;
		m_last_tgt_get_data.search_type			= m_wepn_data.search_type;
		m_last_tgt_get_data.tgt_type				= GetTargetType();
		m_last_tgt_get_data.tgt_any				= m_wepn_data.tgt_any;
		m_last_tgt_get_data.find_type			= m_wepn_data.find_type;
		m_last_tgt_get_data.find_color_type		= ColorTypeDef.ALL;
		m_last_tgt_get_data.search_range_out	= GetAttackRange();
		m_last_tgt_get_data.search_range_in		= m_wepn_data.search_range_in;
		m_last_tgt_get_data.search_h_max		= m_wepn_data.search_range_height;
		m_last_tgt_get_data.search_h_min		= m_wepn_data.search_range_low;
		m_last_tgt_get_data.deg					= m_wepn_data.attack_kaku;
		
		// The weapon's current facing, which the angle check uses together with deg.
		m_last_tgt_get_data.my_rot_y			= GetRotY();
		
		// For a flying attack, search_range_out becomes the largest range across the fly slots
		// after GetFlyRange adjusts each one. The height limits chain from slot to slot, so the
		// last nonzero slot decides them. Example: slots giving ranges 10 and 15 leave
		// search_range_out at 15.
		if( use_fly_data_range && m_fly_atk )
		{
			float range_max = 0.0f;
			
			for( int i=0; i<(int)BtlDef.ATTACK_FLY_ONE_MAX; i++ )
			{
				if( m_atk_data.fly[i] != 0 )
				{
					AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>( m_atk_data.fly[i] );
					
					float range			= GetAttackRange();
					float range_min		= m_last_tgt_get_data.search_h_min;
					float range_max2	= m_last_tgt_get_data.search_h_max;
					BtlObject.GetFlyRange( ref range, ref range_min, ref range_max2, fly_data );
					
					if( range > range_max )				{ range_max = range; }
					
					m_last_tgt_get_data.search_h_min	= range_min;
					m_last_tgt_get_data.search_h_max	= range_max2;
				}			
			}
			
			m_last_tgt_get_data.search_range_out	= range_max;
		}
		
		return m_last_tgt_get_data;
	}
	
	// ターゲットの条件にあてはめて見つける
	//------------------------------------------------------
	public override BtlObject FindTarget()
	{
		Vector3 gun_pos = m_ship_obj.GetPosition();
		TargetGetData tgt_data;
		
		// Picks whose objects to search, from this player's index and the target type.
		int find_pl_idx = BtlFunc.GetFindTargetPlayerIdx( m_pl_idx, GetTargetType() );
		
		tgt_data = GetTargetGetData( true );
		
		return BtlTargetSearch.GetDistAngleBtlObject( find_pl_idx, m_ship_obj, gun_pos, tgt_data );
	}


	// 射程範囲を見せる
	// マウスで指定されている対象、もしくはターゲットにしている対象
	//------------------------------------------------------
	public void ShowAttackRange()
	{
		// Only weapons that search for targets show a range circle.
		if( m_wepn_data.use_find_tgt )
		{
			float scl_rate = m_ship_obj.GetAttackRangeRate();
			TargetGetData	tgt_data	= GetTargetGetData( true );

			float attack_range			= tgt_data.search_range_out * scl_rate;

			// 徐々に大きくなる輪を表示
			AttackRangePool.ShowAttackRangeCircle(
				m_ship_obj.m_ship_idx,
				transform.position,
				attack_range,
				m_wepn_data.search_range_in
			);
		}
	}
	
	// 砲撃時間
	//------------------------------------------------------
	public float GetAttackTime()
	{
		// The time factor depends only on the first cannoneer; with no cannoneers or a dead one it
		// stays 1.0 and the full attack_frame is used.
		float		time		= 1.0f;
		
		CharaHero[]		chara_heros = GetCannoneers();
		CharaHero		chara_hero;
		
		if( chara_heros != null )
		{
			chara_hero		= chara_heros[0];
			
			if( chara_hero.IsLive() )
			{
				float	atk_spd			= chara_hero.m_param.ship_atk_speed * 					// 大砲砲撃速度(0.01 以上) 近代化改修確認項目、英雄ドロップ砲撃速度 
										  chara_hero.m_passive_param.add_ship_atk_spd_rate *	// パッシブによる砲撃速度割合
										  BtlDef.SIM_PARAM_CHANGE_RATE *							// 1/100 にして 0.0 以下に補正
										  hero_cannon_atk_spd_coefficient;						// 砲撃速度影響係数

				float	dmg_scale_rate	= 1.0f / (1.0f + atk_spd );		// 速度 0.01 で 0.99 / 速度 0.1 で 0.9 / 速度 1.0 で 0.5
				
				time			*= dmg_scale_rate;		// 大砲の発射速度を時間にも反映
			}
		}
		
		// The frame count is truncated to an int before conversion. Example: attack_frame 60 with
		// atk_spd 1.0 gives 60 × 0.5 = 30 frames.
		float		frame		= m_wepn_data.attack_frame * time;
	
		return ( BtlFunc.ChangeFrame2Sec( (int)frame, BtlDef.EXCEL_FRAME_RATE ) );
	}
	
	// 射程範囲を取得
	//------------------------------------------------------
	public virtual float GetAttackRange()
	{
		// The table range is scaled by the ship object's attack-range rate.
		float scl_rate = m_ship_obj.GetAttackRangeRate();
	
		return ( m_wepn_data.search_range_out * scl_rate );
	}
	
	// 砲台を回す時のター軸取得判定
	public virtual bool IsCannonRotYTarget()
	{
		// The base weapon always aims the cannon at the target; the skill weapon overrides this.
		return ( true );
	}
	
	// 発射する時の個別ターゲット検索有効判定
	public virtual bool IsFlyObjectRotYTarget()
	{
		// The base weapon never aims each projectile separately; the skill weapon overrides this.
		return ( false );
	}

	// 砲撃処理
	//------------------------------------------------------
	public void AttackShot()
	{
		// While a turn is pending, no new shot is started.
		if( m_weapon_rotaion.IsUsing() )									{ return; }
		
		// If the owner ship moves and this weapon cannot fire while moving, the shot is skipped;
		// the timer stays at or below zero, so the shot is tried again next frame.
		if( !GetAtkDuringMoving() && m_ship_obj.m_owner.IsMove() )			{ return; }
		
		// The find step runs first, because the targeted attack step checks ExistTarget on what it
		// leaves behind.
		m_AttackShot_Find();
		m_AttackShot_Attack();
	}

	// 砲撃手モーション用再生開始時間取得
	public virtual float GetMotionTimer()
	{
		// The value passed to CalcAttackHit in direct attacks; it is 0 when the ship object has no
		// ShipMotion.
		if( m_ship_obj.m_ShipMotion )
		{
			return ( m_ship_obj.m_ShipMotion.GetMotionTimer() );
		}
		
		return ( 0.0f );
	}
	
	// 砲撃置き換え処理
	public virtual void SetAttacked( float atk_rot_y )
	{
		Ship ship_obj = m_ship_obj.getShipObject();
		
		ship_obj.SetVeloShakePosPow( m_ship_obj.GetPosition(), m_wepn_data.yure );
		// The push is applied opposite to the firing angle. Example: a shot at 30° pushes along
		// 210°.
		ship_obj.SetOsiPow( 180.0f + atk_rot_y, m_wepn_data.osi );
		
		// Restarting the timer and clearing the cannoneer flag begins the next attack cycle.
		m_attack_timer = GetAttackTime();
		m_cannoneer_mot_flag = false;
	}


	// 攻撃モーションをセットする
	//------------------------------------------------------
	public virtual void SetAttackMotion()
	{
		if( String.IsNullOrEmpty( m_wepn_data.atk_motion ) )		{ return; }
	
		// Plays through the ShipMotion component when it exists, and otherwise through
		// PlayAnimation.
		if( m_ship_obj.m_ShipMotion )
		{
			m_ship_obj.m_ShipMotion.PlayMotion( m_wepn_data.atk_motion );
		}
		else
		{
			m_ship_obj.PlayAnimation( m_wepn_data.atk_motion );
		}
	}
	
	
	//------------------------------------------------------
	
	// 攻撃判定を処理 //
	public virtual void ExecAttack()
	{
		// 攻撃使用しない
		//------------------------------------------------------
		if( m_wepn_data.attack == 0 )				{ return; }
		// Returns false while the timer is still counting down.
		if( !IsAttackReadyOK() )					{ return; }

		// Queued passive shots replace the normal shot in this cycle. Each one that runs restarts
		// the timer, indexes outside the list or null entries are skipped, and clearing the list
		// makes each queued index fire once.
		if( 0 < m_passive_shot_idx.Count )
		{
			for( int i = 0 ; i < m_passive_shot_idx.Count ; i++ )
			{
				int idx = m_passive_shot_idx[ i ];

				if( m_eventPassiveShot.Count > idx && m_eventPassiveShot[ idx ] != null )
				{
					m_eventPassiveShot[ idx ]();

					// 砲撃後のタイマー設定
					m_attack_timer = GetAttackTime();
				}
			}

			m_passive_shot_idx.Clear();
		}
		else
		{
			// ShotEnd is a hook; the skill weapon uses it to clear its one-shot flag.
			AttackShot();
			ShotEnd();
		}
	}

	// 武器の回転
	//------------------------------------------------------
	protected virtual void ExecWeaponRotation()
	{
		m_weapon_rotaion.Exec();
	}
	
	// 武器の回転に要するフレーム数を示す
	//------------------------------------------------------
	protected virtual int GetWeaponRotationFrameTime()
	{
		// A weapon that does not turn needs 0 frames; any other turn type takes 15.
		if( m_ship_obj.m_cl_ship_obj_data.ship_obj_turn_type == SHIP_OBJ_TURN_TYPE.NONE )
		{
			return ( 0 );
		}
		
		return ( 15 );
	}
	
	// 向きを変えるための関数
	//------------------------------------------------------
	protected void ChangeMuzzleDirection( float rot_y )
	{
		m_ship_obj.ChangeMuzzleDirection( rot_y );
	}	
	
	// ローテーターＹを取得
	protected float GetRotY()
	{
		// The ALL turn type uses this transform's yaw, and HEAD uses the head model's yaw when
		// that model exists; other turn types return 0.
		float my_rot_y = 0.0f;
		
		switch( m_ship_obj_data.ship_obj_turn_type )
		{
		  case SHIP_OBJ_TURN_TYPE.ALL:
			Quaternion rot = transform.rotation;
			Vector3 ev = rot.eulerAngles;
			my_rot_y = ev.y;
			break;
		  case SHIP_OBJ_TURN_TYPE.HEAD:
			if( m_ship_obj.m_model_base_head != null )
			{
				my_rot_y = m_ship_obj.m_model_base_head.transform.rotation.eulerAngles.y;
			}
			break;
		}
		
		return my_rot_y;
	}
	

	//------------------------------------------------------
	
	// 飛ばす攻撃かどうかを判定
	//------------------------------------------------------
	private bool IsFlyAttack( AttackData attack_data )
	{
		for( int ii=0; ii<(int)BtlDef.ATTACK_FLY_ONE_MAX; ii++ )
		{
			if( attack_data.fly[ii] != 0 )															{ return ( true ); }
		}		
		
		return ( false );
	}

	// 砲撃範囲内かどうかを判定
	// 扇系判定 あたり判定 攻撃判定 サーチ用
	//------------------------------------------------------
	protected virtual bool IsInsideOfRange( BtlObject tgt_obj )
	{
		// The height limits come from the fly-adjusted search data, while the outer range comes
		// from GetAttackRange.
		TargetGetData tgt_data = GetTargetGetData( true );
		
		return ( BtlFunc.IsInsideOfRange(
			m_ship_obj.GetPosition(),
			tgt_obj.GetPosition(),
			GetAttackRange(),
			tgt_data.search_range_in,
			tgt_data.search_h_max,
			tgt_data.search_h_min,
			m_wepn_data.attack_kaku,
			GetRotY()
		) );
	}
	
	//------------------------------------------------------

	private void SetFlyObject( Vector3 pos, float rot_y )
	{
		// For each nonzero fly slot, a search runs with fly-adjusted ranges. If nothing is found,
		// one untargeted projectile flies along rot_y; otherwise one projectile goes to each
		// non-null found object. An angle changed by IsFlyObjectRotYTarget carries over to later
		// projectiles and slots.
		for( int i=0; i<(int)BtlDef.ATTACK_FLY_ONE_MAX; i++ )
		{
			if( m_atk_data.fly[i] != 0 )
			{
				AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>( m_atk_data.fly[i] );
				
				// The returned object is the shared m_last_tgt_get_data, so the range changes
				// below last only until the next GetTargetGetData call.
				TargetGetData tgt_data				= GetTargetGetData( false );;
				float range							= GetAttackRange();
				float range_min						= tgt_data.search_h_min;
				float range_max						= tgt_data.search_h_max;
				BtlObject.GetFlyRange( ref range, ref range_min, ref range_max, fly_data );
				tgt_data.search_range_out			= range;
				tgt_data.search_h_min				= range_min;
				tgt_data.search_h_max				= range_max;
				
				BtlObject[] find_list = BtlTargetSearch.GetFlyTargetObject(
					fly_data,
					m_ship_obj,
					m_ship_obj.GetPosition(),
					tgt_data,
					m_attack_target
				);

				int count = BtlFunc.CalcTargetObjectCount( find_list );
				
				if( count <= 0 )
				{
					int idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(
						m_pl_idx,
						m_ship_obj,
						m_wepn_data.attack,
						m_atk_data.fly[i],
						pos,
						rot_y,
						m_ship_obj.IsNoTimeStop(),
						null,
						null,
						Vector3.zero, Vector3.zero, 0.0f
					);
					
					SetFirstFlyIdx( idx );
				}
				else
				{
					for( int f_i=0; f_i<find_list.Length; f_i++ )
					{
						if( find_list[f_i] == null )									{ continue; }

						if( IsFlyObjectRotYTarget() )
						{
							rot_y = BtlFunc.CalcTargetDeg( m_ship_obj.GetPosition(), find_list[f_i].GetPosition() );
						}

						int idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(
							m_pl_idx,
							m_ship_obj,
							m_wepn_data.attack,
							m_atk_data.fly[i],
							pos,
							rot_y,
							m_ship_obj.IsNoTimeStop(),
							find_list[f_i],
							null,
							Vector3.zero, Vector3.zero, 0.0f
						);
						
						SetFirstFlyIdx( idx );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the same fly-slot search as SetFlyObject, but from pos. It returns the angle to the
	/// first non-null object in the first slot that finds any, and otherwise returns rot_y
	/// unchanged.
	/// </summary>
	private float CalcFlyRotY( Vector3 pos, float rot_y )
	{
		for( int i=0; i<(int)BtlDef.ATTACK_FLY_ONE_MAX; i++ )
		{
			if( m_atk_data.fly[i] != 0 )
			{
				AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>( m_atk_data.fly[i] );
				
				TargetGetData tgt_data				= GetTargetGetData( false );;
				float range							= GetAttackRange();
				float range_min						= tgt_data.search_h_min;
				float range_max						= tgt_data.search_h_max;
				BtlObject.GetFlyRange( ref range, ref range_min, ref range_max, fly_data );
				tgt_data.search_range_out			= range;
				tgt_data.search_h_min				= range_min;
				tgt_data.search_h_max				= range_max;
				
				BtlObject[] find_list = BtlTargetSearch.GetFlyTargetObject(
					fly_data,
					m_ship_obj,
					pos,
					tgt_data,
					m_attack_target
				);

				int count = BtlFunc.CalcTargetObjectCount( find_list );
				
				if( count > 0 )
				{
					for( int f_i=0; f_i<find_list.Length; f_i++ )
					{
						if( find_list[f_i] == null )									{ continue; }
						
						return ( BtlFunc.CalcTargetDeg( pos, find_list[f_i].GetPosition() ) );
					}
				}
			}
		}
		
		return ( rot_y );
	}
	
	//------------------------------------------------------


	// 攻撃エフェクト再生
	//------------------------------------------------------
	private void PlayEffect( float rot_y )
	{
		for( int i=0; i<(int)BtlDef.ATTACK_EFF_ONE_MAX; i++ )
		{
			int eff_id = m_atk_data.eff_play[i];
			// Skips empty slots and any effect that is already playing.
			if( eff_id != 0 && !m_ship_obj.IsEffectPlay( eff_id ) )
			{
				m_ship_obj.SetEffectPlay( eff_id, rot_y, m_ship_obj.IsNoTimeStop() );
			}
		}
	}
	
	// エフェクト再生停止
	//------------------------------------------------------
	private void StopEffect()
	{
		// Without attack data, m_atk_data was never loaded, so there is nothing to stop.
		if( m_wepn_data.attack == 0 )				{ return; }

		for( int i=0; i<(int)BtlDef.ATTACK_EFF_ONE_MAX; i++ )
		{
			int eff_id = m_atk_data.eff_play[i];
			if( eff_id != 0 && m_ship_obj.IsEffectPlay( eff_id ) )
			{
				m_ship_obj.EndEffectPlay( eff_id );
			}
		}
	}
	
	// SE再生
	//------------------------------------------------------
	private void PlaySE()
	{
		for( int i = 0; i < m_atk_data.se_id.Length; i++ ) {
			// A slot holding "NONE" is treated as having no sound.
			if( m_atk_data.se_id[ i ] != "NONE" ) {
				SeManager.PlaySE( m_atk_data.se_id[ i ] );
			}
		}
	}
	
	// ターゲットマーク設置
	//------------------------------------------------------
	private void SetTargetMark( BtlObject tgt_obj )
	{
		if( tgt_obj != null )
		{
			bool target_mark_on = true;
			
			// 攻撃ターゲットが存在していた場合
			if( m_tm_idx != -1 && m_old_tgt_obj != null )
			{
				// 位置変わっていないか	
				if( tgt_obj == m_old_tgt_obj )			{ target_mark_on = false; }
				else
				{
					BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark( m_tm_idx );
					m_old_tgt_obj.m_target_mark_count--;
					m_tm_idx = -1;
				}
			}
			
			if( target_mark_on )
			{
			}
		}
		else
		{
			// ターゲットが存在しないのに以前のターゲットマークがある場合消す
			if( m_tm_idx != -1 )
			{
				BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark( m_tm_idx );
				m_tm_idx = -1;
			}
		}
		
		m_old_tgt_obj = tgt_obj;
	}

	//------------------------------------------------------


	// ターゲットオブジェクトとのダメージ時などに実行される関数
	//------------------------------------------------------
	public override void Damage( BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, float huki_rot_y )
	{
		// ターゲットが消されたら仕方ないので再検索し
		// ターゲット消すという事でここに来たので
		// 他に使われていないことを確認
		if( hit_data.status_change != 0 )
		{
			StatusChangeData status_dat = DataTableManager.GetData<StatusChangeData>( hit_data.status_change );
			if( status_dat.st_type == STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE )
			{
				// ターゲットを削除する。
				// 攻撃判定があるたびにターゲットを求める。
				m_attack_target		= null;
			}
			else if( status_dat.st_type == STATUS_CHANGE_TYPE.PROVOKE )
			{
				// ターゲットを挑発対象に変更
				m_attack_target = atk_object;
			}
		}
	}
	
	// 砲撃手を取得
	//------------------------------------------------------
	protected CharaHero[] GetCannoneers()
	{
		// Returns null for objects that are not basic facilities, for the listed quests outside
		// PvP, for the excluded ship types, and when no heroes are assigned.
		if( UseCannoneerMotion() )
		{
			// 特定クエストでの特例処理
			//--------------------------------------------------
			if( !BtlMain.GetBtlMain().IsPvPBattle() )
			{
				SvQuestData last_quest = QuestUtil.GetLastBaseQuest();
				
				if( last_quest != null )
				{
					if( last_quest.id == 501 ||
						last_quest.id == 718 ||
						last_quest.id == 720 ||
						last_quest.id == 721 ||
						last_quest.id == 11302 )
					{
						return ( null );
					}
				}
			}
			//--------------------------------------------------
	
			if(
				( m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.RESOURCE_GOLD )		&&
				( m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.RESOURCE_FOOD )		&&
				( m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.MONSTER )			&&
				( m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.FORT )				&&
				( m_ship_obj.m_owner.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.TREASURE )
			  )
			{
				// Copies the assigned heroes into a new array.
				if( m_ship_obj.m_owner.AssignHeroes.Count > 0 )					{ return ( LinqWrapper.Linq.ToArray<CharaHero>( m_ship_obj.m_owner.AssignHeroes.Values ) ); }

				BtlFunc.DEBUG_WARNING( "武装船に英雄が乗っていません。" );
				BtlFunc.DEBUG_BREAK();
			}
		}
		
		return ( null );
	}
	
	// 砲撃手用モーションを使用する判定
	private bool UseCannoneerMotion()
	{
		// ・光線のように砲撃手を回してはいけないモデルを作るとき用
		// ・登場演出用タワーモデルで処理を無効にするとき用
		if( !m_ship_obj.IsBasicFacility )			{ return ( false ); }
		
		return ( true );
	}

	// 砲撃手用モーションを発生させる
	//------------------------------------------------------
	private void CalcCannoneerMotion()
	{
		// Called every frame while the timer counts down. ExistTarget is checked before the angle
		// function is used, because for target-seeking weapons that function reads
		// m_attack_target's position.
		CharaHero[] ch_list = GetCannoneers();
		
		if( ch_list == null )						{ return; }

		// 発射予約した場合
		//--------------------------------------------------
		if( !m_cannoneer_mot_flag &&
			ExistTarget() &&
			m_attack_timer < m_cannoer_motion_time 
		  )
		{			
			for( int i=0; i<ch_list.Length; i++ )
			{
				CharaHero ch = ch_list[i];

				if( ch.IsCannoneerMotion() )
				{
					m_cannoneer_mot_flag = true;

					// 個体Y回転を計算
					ch.SetRotY( m_CalcAtkTargetRotY() );

					// モーションにセット
					ch.SetCannoneerMotion();
					
					// Passive-shot indexes queued here are fired by ExecAttack once the timer runs
					// out.
					ch.m_skill_controller.CalcPassiveSkillCannoneerShotIdx( m_passive_shot_idx );
				}			
			}
		}
		//--------------------------------------------------
	}
	
	// 攻撃判定チェック
	//------------------------------------------------------
	public virtual bool IsAttackReadyOK()
	{
		if( m_attack_timer > 0.0f )
		{
			// Time runs faster with a higher attack speed rate. Example: a rate of 2 empties a
			// 1-second timer in half a second.
			m_attack_timer -= ( BtlFunc.GetFrameTime(false) * m_ship_obj.GetAttackSpeedRate() );

			CalcCannoneerMotion();
			
			return false;
		}
		
		return true;
	}
	
	// ショット処理ここまで
	//------------------------------------------------------
	public virtual void ShotEnd()
	{
	}

	// 攻撃イベント追加
	//------------------------------------------------------
	public void AddPassiveShot( Action psv_shot )
	{
		m_eventPassiveShot.Add( psv_shot );
	}

	// ターゲットにオブジェクトを向けさせる
	//------------------------------------------------------
	public void SetTargetRotY( BtlObject tgt_object )
	{
		// Turns each living cannoneer and the muzzle toward the target at once, with no rotation.
		if( tgt_object == null )						{ return; }
		
		CharaHero[] ch_list = GetCannoneers();
		
		if( ch_list != null )
		{
			for( int i=0; i<ch_list.Length; i++ )
			{
				CharaHero ch = ch_list[i];
				
				if( ch.IsLive() )
				{
					float rot_y			= BtlFunc.CalcTargetDeg( m_ship_obj.GetPosition(), tgt_object.GetPosition() );
					ch.transform.rotation	= Quaternion.Euler( 0.0f, rot_y, 0.0f );
					
					m_ship_obj.ChangeMuzzleDirection( rot_y );
				}
			}
		}
	}
	
	private void SetFirstFlyIdx( int fly_idx )
	{
		if( m_first_fly_idx < 0 )																		{ m_first_fly_idx = fly_idx; }
	}
	
	/// <summary>
	/// Picks one of three setups: a flying attack that searches for a target, a flying attack that
	/// fires forward, or a direct attack. The two setups without a search use the player's forward
	/// angle and an empty find step.
	/// </summary>
	private void SetupAttackShot()
	{
		if( m_fly_atk )
		{
			if( m_wepn_data.use_find_tgt )
			{
				m_CalcAtkTargetRotY = () => {
					float rot_y;
					if( IsCannonRotYTarget() )
					{
						Vector3		cwp_pos		= Vector3.zero;	// CWP(ColliderWorldPos)

						// A turn type of SHIP_BODY aims from the owner ship's position instead of
						// the object's own position.
						if( m_ship_obj.m_cl_ship_obj_data.ship_obj_turn_type == SHIP_OBJ_TURN_TYPE.SHIP_BODY )
						{
							cwp_pos = m_ship_obj.m_owner.GetShipPosition();
						}
						else
						{
							cwp_pos = m_ship_obj.GetPosition();
						}
						
						rot_y = BtlFunc.CalcTargetDeg( cwp_pos, m_attack_target.GetPosition() );
						// The angle is refined to point at the first target that the fly-slot
						// search finds.
						rot_y = CalcFlyRotY( cwp_pos, rot_y );
					}
					else
					{
						// When the cannon is not aimed at the target, it keeps its current muzzle
						// direction.
						rot_y = m_ship_obj.GetMuzzleDirection();
					}
					
					return ( rot_y );
				};

				m_AttackShot_Find		= AttackShot_FindTarget;
				m_AttackShot_Attack		= AttackShot_FlyAttack_To_FindTarget;
			}
			else
			{
				m_CalcAtkTargetRotY = () => {
					return ( m_ship_obj.m_my_player.m_ship_manager.FowardRotY );
				};

				m_AttackShot_Find		= () => {};
				m_AttackShot_Attack		= AttackShot_FlyAttack_To_Forward;
			}
		}
		else
		{
			m_CalcAtkTargetRotY = () => {
				return ( m_ship_obj.m_my_player.m_ship_manager.FowardRotY );
			};

			m_AttackShot_Find		= () => {};
			m_AttackShot_Attack		= AttackShot_DirectAttack;
		}
	}
	
	//------------------------------------------------------
	
	private void AttackShot_FindTarget()
	{
		// While the find timer is still running, the current target is kept as it is.
		if( m_find_timer > 0.0f )
		{
			m_find_timer -= BtlFunc.GetFrameTime( false );
			return;
		}
		
		bool inside_of_range = false;

		// 光線の様に射程距離が 威力判定位置依存の場合がある
		// 射程内かどうか调べ直すための 調べ直し用処理

		// まず、ターゲット検出・保有先はあるか・見失われていないか
		if( ExistTarget() )
		{
			// A live target is kept only while it is in range; a provoked ship object keeps it
			// regardless.
			inside_of_range	= IsInsideOfRange( m_attack_target );
			
			if( m_ship_obj.IsStatusChangeType( STATUS_CHANGE_TYPE.PROVOKE ) )		{ inside_of_range = true; }
		}
		
		if( !inside_of_range )
		{
			m_attack_target = FindTarget();
			
			// After a failed search, the next search waits FIND_INTERVAL_FRAME frames.
			if( !ExistTarget() )
			{
				m_find_timer = BtlFunc.ChangeFrame2Sec( FIND_INTERVAL_FRAME, BtlDef.EXCEL_FRAME_RATE );
			}
		}
	}
	
	private void AttackShot_FlyAttack_To_FindTarget()
	{
		if( ExistTarget() )
		{
			m_first_fly_idx = -1;
			
			// The angle is computed now and captured by the callback that runs once the turn is
			// done.
			float rot_y = m_CalcAtkTargetRotY();

			// 攻撃開始準備
			m_weapon_rotaion.Ready(
				() => {
					SetFlyObject( m_ship_obj.GetPosition(), rot_y );
					SetAttackMotion();
					PlayEffect( rot_y );
					PlaySE();
					
					SetAttacked( rot_y );
				},
				m_ship_obj.GetMuzzleDirection(),
				rot_y
			);
		}
	}

	private void AttackShot_FlyAttack_To_Forward()
	{
		m_first_fly_idx = -1;

		float rot_y = m_CalcAtkTargetRotY();

		// 攻撃開始準備
		m_weapon_rotaion.Ready(
			() => {
				// Fires one untargeted projectile for each nonzero fly slot.
				for( int i=0; i<(int)BtlDef.ATTACK_FLY_ONE_MAX; i++ )
				{
					if( m_atk_data.fly[i] != 0 )
					{
						int idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(
							m_pl_idx,
							m_ship_obj,
							m_wepn_data.attack,
							m_atk_data.fly[i],
							m_ship_obj.GetPosition(),
							rot_y,
							m_ship_obj.IsNoTimeStop(),
							null,
							null,
							Vector3.zero, Vector3.zero, 0.0f
						);
						
						SetFirstFlyIdx( idx );
					}
				}
				
				SetAttackMotion();
				PlayEffect( rot_y );
				PlaySE();
				
				SetAttacked( rot_y );
			},
			m_ship_obj.GetMuzzleDirection(),
			rot_y
		);
	}
	
	private void AttackShot_DirectAttack()
	{
		float rot_y = m_CalcAtkTargetRotY();

		// 攻撃開始準備
		m_weapon_rotaion.Ready(
			() => {
				if( m_atk_mot_flg )
				{
					SetAttackMotion();
					PlayEffect( rot_y );
					PlaySE();
					m_atk_mot_flg = false;
				}
				
				float	motion_timer			= GetMotionTimer();
				// Each hit check gets a new attack unique value.
				m_ship_obj.m_attack_uniq		= BtlFunc.GetIncreaseAttackUniq();
				bool hit = m_ship_obj.CalcAttackHit(
					m_attack_target,
					m_atk_data,
					m_ship_obj.m_attack_uniq,
					motion_timer
				);

				// On a miss, the timer stays at or below zero, so the hit check is tried again on
				// the next frame.
				if( hit )
				{
					SetAttacked( rot_y );
					m_atk_mot_flg = true;
				}
			},
			m_ship_obj.GetMuzzleDirection(),
			rot_y
		);
	}
	
	//------------------------------------------------------
	
	// ザコ船の外側の船が移動中に攻撃できる判定
	public virtual bool GetAtkDuringMoving()			{ return ( m_wepn_data.atk_during_moving == 1 ); }
	
	// ターゲットになっている移動船に攻撃できる判定
	public virtual bool GetAtkMovingShip()				{ return ( m_wepn_data.atk_moving_ship == 1 ); }

}
