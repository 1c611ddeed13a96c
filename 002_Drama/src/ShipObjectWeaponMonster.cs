/*
 * Holds a monster's weapon until the monster's animation calls for it. When the timer is ready and
 * no shot is allowed, it asks the owning Monster to get ready to attack instead of firing.
 * SetAttackMonsterWeapon then stops this weapon, or marks it ready with the timer at zero, so the
 * next ExecAttack runs the base attack once; SetAttacked ends that allowance. Motion plays through
 * the Monster, followed by "idle".
 */
using UnityEngine;

/// <summary>
/// モンスター用武装船武器　モンスターのアニメーションでダメージ判定をとる
/// </summary>
public class ShipObjectWeaponMonster : ShipObjectWeapon
{
	// 停止フラグ（モンスターの攻撃モーションが発生するまで止める）
	bool	m_stop;
	// 1発だけ撃ったらフラグをオフ
	bool	m_oneshot_ok;

	// CTOR
	public ShipObjectWeaponMonster()
	{
	}


	// 初期化時に実行される関数
	//------------------------------------------------------
	public override void Init( int ship_idx )			
	{
		base.Init( ship_idx );

		m_stop = false ;
		m_oneshot_ok = false ;
	}

	//　AttackShot時にフラグは立てずにストップ
	public void SetStop()
	{
		m_stop = true ;
		m_oneshot_ok = false ;
	}
	
	//　モンスターのアニメーションで使われたら再開
	public void SetReady()
	{
		m_stop = false;
		m_oneshot_ok = true ;
		// With the timer at zero, the base ExecAttack fires on its next call.
		m_attack_timer = 0 ;
	}

	// 攻撃判定を処理 //
	public override void ExecAttack()
	{
		// フラグ立ってなければリターン（攻撃チェックしない）
		if( m_stop )
		{
			return ;
		}
		
		if( m_oneshot_ok )
		{
			// ここのタイミングで攻撃が来てしまう
			base.ExecAttack() ;
		}
		else
		{
			// This also counts the timer down and drives the cannoneer motion.
			if( IsAttackReadyOK() )
			{
				Monster monster = (Monster)m_ship_obj.m_owner ;
				
				if( monster != null )
				{
					// 攻撃モーションが無いので待つ
					monster.SetAttackReady() ;
				}
			}
		}
	}
	
	// 攻撃モーションをセットする
	//------------------------------------------------------
	public override void SetAttackMotion()
	{
		Monster monster = (Monster)m_ship_obj.m_owner ;
		
		if( monster != null && m_wepn_data.atk_motion != "" )
		{
			monster.ChangeMotion( m_wepn_data.atk_motion , true );
			monster.SetNextMotion( "idle" , true );
		}
	}
	
	public void SetAttackMonsterWeapon( int weapon_id )
	{
		if( m_weapon_id == weapon_id )
		{
			SetReady();
		}
		else
		{
			SetStop();
		}
	}
	
	// 砲撃置き換え処理
	//------------------------------------------------------
	public override void SetAttacked( float		atk_rot_y )
	{
		base.SetAttacked( atk_rot_y );
		
		m_oneshot_ok = false ;
	}

	// モーション再生時間取得
	//------------------------------------------------------
	public override float GetMotionTimer()
	{
		Monster monster = (Monster)m_ship_obj.m_owner ;
		
		if( monster != null )
		{
			return ( monster.GetMotionTimer() );
		}
		
		return ( 0.0f );
	}

	// 武器の回転に要するフレーム数を示す
	//------------------------------------------------------
	protected override int GetWeaponRotationFrameTime()
	{
		// The turn always takes 20 frames, whatever the turn type.
		return 20 ;
	}
}
