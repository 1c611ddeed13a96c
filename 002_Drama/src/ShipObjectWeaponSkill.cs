/*
 * Runs the weapon that a hero skill fires. IsAttackReadyOK returns a one-shot flag instead of
 * counting a timer, so the attack runs only after SetSkillAttackOneshot(true), and ShotEnd clears
 * the flag after one normal shot. The range comes from the flying distance of the attack's fly
 * data, the weapon needs no rotation frames, and it may attack while moving and hit moving ships.
 * ShowSkillAttackRange settles the target and registers the object with the skill camera.
 */
using UnityEngine;



//==================================================================================================
// スキル発動用回転
//==================================================================================================
public class ShipObjectWeaponSkill : ShipObjectWeapon
{
	private bool				m_skill_attack_oneshot;			// 攻撃判定ワンショットスキル用フラグ
	
	
	// コンストラクタ
	//------------------------------------------------------
	public ShipObjectWeaponSkill()
	{
	}

	// 初期化時に実行される関数
	//------------------------------------------------------
	public override void Init( int ship_idx )			
	{
		base.Init( ship_idx );
		
		m_skill_attack_oneshot = false;
	}
	
	// スキルの攻撃判定は一度のみを行う。
	//------------------------------------------------------
	public override bool IsAttackReadyOK()
	{
		// No timer is counted here, so the base cannoneer-motion step never runs for skills.
		return ( m_skill_attack_oneshot );
	}
	
	// ワンショットフラグ
	//------------------------------------------------------
	public void SetSkillAttackOneshot( bool flag )
	{
		m_skill_attack_oneshot	= flag;
	}
	
	// ショット処理ここまで
	//------------------------------------------------------
	public override void ShotEnd()
	{
		SetSkillAttackOneshot( false );
	}


	//------------------------------------------------------

	// 砲台を回す時のターゲット取得判定
	//------------------------------------------------------
	public override bool IsCannonRotYTarget()
	{
		// Without cannoneers the cannon aims at the target. Otherwise the first cannoneer's active
		// skill decides: when IsRotSkillOK accepts it, the current muzzle direction is kept.
		CharaHero[] ch_list = GetCannoneers();

		if( ch_list == null )												{ return ( true ); }

		CharaHero ch = ch_list[0];

		AttackData attack_data = DataTableManager.GetData<AttackData>( m_wepn_data.attack ); 

		ClHeroSkillData skill_data = ch.m_skill_controller.GetActiveSkill();
		
		if( CharaSkillController.IsRotSkillOK( skill_data, attack_data ) )	{ return ( false ); }
		
		return ( true );
	}
	
	// 発射する時の個別ターゲット検索有効判定
	//------------------------------------------------------
	public override bool IsFlyObjectRotYTarget()
	{
		AttackData attack_data = DataTableManager.GetData<AttackData>( m_wepn_data.attack );
		
		// When true, SetFlyObject aims each projectile at its own found object.
		if( CharaSkillController.IsRotFlyObjectTarget( attack_data ) )		{ return ( true ); }
		
		return ( false );
	}
	
	// カメラにスキル演出用スキルレンジを表示させる
	//------------------------------------------------------
	public void ShowSkillAttackRange( ClHeroSkillData skill_data, bool recalc )
	{
		BtlMain 		btl_main;

		btl_main		= BtlMain.GetBtlMain();
		
		// スキルの攻撃に対するターゲットの補完計算
		if( m_wepn_data.attack != 0 )
		{
			// 硬直前に存在していたターゲットにスキル攻撃のレンジ補完を掛けて探す
			if( !ExistTarget() ) 	{ m_attack_target = null; }

			// ターゲットが存在する場合に狙うオブジェクトを決める補完
			if( m_attack_target == null )
			{
				// ターゲットを探して保存
				m_attack_target = FindTarget();
			}
		}

		TargetGetData		find_data;

		// These are the unadjusted search data, without the fly range from use_fly_data_range.
		find_data	= GetTargetGetData( false );

		// The ship object may return a different target or null, and the result replaces
		// m_attack_target.
		m_attack_target = m_ship_obj.CalcSkillAttackRange(
			skill_data,				// 自身のスキルデータ
			m_wepn_data.attack,		// 武器の判定データ
			m_attack_target,		// 判定補完を待ったターゲット
			find_data,				// 判定レンジ指定用データ
			recalc					// 再計算判定
		);
		
		// On a recalculation the cannoneers and muzzle are not turned again.
		if( !recalc && m_attack_target != null )
		{
			// ターゲットを向く
			SetTargetRotY( m_attack_target );
		}
		
		btl_main.m_skill_manager.AddSkillCameraObject( m_ship_obj.gameObject );
	}
	
	// 武器の回転に要するフレーム数を示す
	//------------------------------------------------------
	protected override int GetWeaponRotationFrameTime()
	{
		// With 0 frames the rotation setup passes 0 frames to WeaponRotation, and Init subtracts
		// no rotation time from the cannoneer threshold.
		return 0;	// スキルは時間で攻撃判定を取るため
	}
	
	// 砲撃範囲内かどうかを判定
	// 扇系判定 あたり判定 攻撃判定 サーチ用
	//------------------------------------------------------
	protected override bool IsInsideOfRange( BtlObject tgt_obj )
	{
		AttackData attack_data = DataTableManager.GetData<AttackData>( m_wepn_data.attack );
		AttackFlyData fly_data;
		
		// Fills fly_data from the attack data.
		BtlObject.IsFlyAttack( out fly_data, attack_data );
		
		// 射程が飛ばす攻撃の最大射程
		float range = FlyObject.GetFlyingDistance( fly_data );	
				
		return ( BtlFunc.IsInsideOfRange(
			m_ship_obj.GetPosition(),
			tgt_obj.GetPosition(),
			range,
			m_wepn_data.search_range_in,
			m_wepn_data.search_range_height,
			m_wepn_data.search_range_low,
			m_wepn_data.attack_kaku,
			GetRotY()
		) );
	}
	
	// 射程範囲を取得
	//------------------------------------------------------
	public override float GetAttackRange()
	{
		AttackData attack_data = DataTableManager.GetData<AttackData>( m_wepn_data.attack );
		AttackFlyData fly_data;
		
		BtlObject.IsFlyAttack( out fly_data, attack_data );
		
		// Without fly data, the base table range scaled by the ship object's rate is used.
		if( fly_data == null )	{ return ( base.GetAttackRange() ); }
		
		// 射程が飛ばす攻撃の最大射程
		float range = FlyObject.GetFlyingDistance( fly_data );
		
		return ( range );
	}

	// ザコ船の外側の船が移動中に攻撃できる判定
	//------------------------------------------------------
	public override bool GetAtkDuringMoving()			{ return ( true ); }	// 砲撃中の移動攻撃判定可能
	
	// ターゲットになっている移動船に攻撃できる判定
	//------------------------------------------------------
	public override bool GetAtkMovingShip()				{ return ( true ); }
}
