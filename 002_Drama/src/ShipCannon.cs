/*
 * Runs one cannon mounted on a ship. Load reads the cannon's table and level data, sets its attack
 * stat, preloads the flying objects of its attack and of any bomb attacks those spawn, and finds
 * the rotating child node. Each frame, Exec recomputes attack power and advances the
 * WeaponRotation. Shoot builds one closure per shell slot and gives WeaponRotation a start action.
 * When the rotation runs that action, it puts the call's closure list back into m_fly_attacks and
 * starts _Shoot, which waits, fires every closure, and plays the attack's effects and sounds. The
 * cannon ignores damage and reports fixed HP, ID and radius values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class ShipCannon : BtlObject {

	[SerializeField] private int		m_cannon_id;
	[SerializeField] private int		m_level;	  	// 船のレベル
	[SerializeField] private ShipCannonParam	m_param;

	[SerializeField] private ClShipCannonData m_cl_cannon_data;					// マスタデータ(船用、砲弾)
	[SerializeField] private SvShipCannonLevelData m_sv_cannon_level_data;		// マスタデータ(船用、砲弾)

	// 船のオブジェクト用	
	[SerializeField] private Transform	m_rot_node; 					// 回転ノード
	
	private AttackData					m_attack_data;
	
	/// <summary>
	/// Replaced on every Shoot call. _Shoot reads this field when it starts, which is why each
	/// start action writes its own list back first.
	/// </summary>
	private List<Action>			 		m_fly_attacks;		// 弾幕記憶用

	private WeaponRotation				m_weapon_rotation;	// 砲台ローテーション
	public int CannonID { get { return m_cannon_id; } }
	public int Level { get { return m_level; } }
	
	public void Load (
		BtlPlayer my_player,
		BtlPlayer en_player,
		int cannon_id,
		int level,
		int pl_idx,
		int ship_idx,
		int idx
	) {
		// Registers the object as a MOTHER_CANNON under the ship's player, ship index and cannon
		// slot.
		base.Load (
			my_player,
			en_player,
			BTL_OBJ_TYPE.MOTHER_CANNON,
			pl_idx,
			ship_idx,
			idx
		);
		
		m_cannon_id 		= cannon_id;
		m_level				= level;
		
		m_cl_cannon_data	= DataTableManager.GetData<ClShipCannonData>( m_cannon_id		);
			
		// A level below 1 is reported through the debug helpers and then forced to 1, so the
		// level-data lookup below gets a valid key.
		if ( m_level < 1 ) {
			BtlFunc.DEBUG_BREAK();
			BtlFunc.DEBUG_WARNING( string.Format("砲台レberが正しくありません.".Replace("レber", "レベル"),
				m_cannon_id.ToString(), m_level.ToString() ) );
			m_level		= 1;
		}

		m_sv_cannon_level_data	= BaseDataManager.GetSvShipCannonLevelData( m_cannon_id, m_level );

		// ステータス作成
		m_param = new ShipCannonParam();
		// Missing level data gives an attack of 0 instead of a null dereference.
		m_param.atk		= m_sv_cannon_level_data == null ? 0 : m_sv_cannon_level_data.atk;
		
		// 攻撃倍率
		m_attack_power = new AttackPowerRate();
		m_attack_power.Init();
		
		// 攻撃情報取得
		int attack_id = m_cl_cannon_data.attack_id;
		m_attack_data	= DataTableManager.GetData<AttackData>( attack_id );
		
		// あらかじめGameObjectを作っておく
		if ( attack_id != 0 ) {
			// Preloading happens only when a battle main object exists; without one, the attack
			// data is still read but nothing is loaded.
			BtlMain btl_main = BtlMain.GetBtlMain();
			if ( btl_main != null ) {
				// Each nonzero fly ID is loaded. If its fly data names a bomb attack, that
				// attack's fly IDs are loaded too, but only one level deep.
				for ( int i = 0; i < m_attack_data.fly.Length; i ++ ) {
					if ( m_attack_data.fly[i] != 0 ) {
						btl_main.m_fly_manager.LoadFlyObject ( m_attack_data.fly[i] );
						AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>( m_attack_data.fly[i] );
						if ( fly_data.bom_at_id != 0 ) {
							AttackData bom_attack_data	= DataTableManager.GetData<AttackData>		( fly_data.bom_at_id );
							for ( int j = 0; j < bom_attack_data.fly.Length; j ++ ) {
								if ( bom_attack_data.fly[j] != 0 ) {
									btl_main.m_fly_manager.LoadFlyObject ( bom_attack_data.fly[j] );
								}
							}
						}
					}
				}
			}
		}
		
		// 回転にトランスフォーム取得
		foreach ( Transform node in transform ) {
			// The first direct child whose name contains "rot" becomes the turret node. Only
			// immediate children are searched; with no match, RotationCannon does nothing and
			// GetMuzzuleRotY returns 0.
			if ( node.name.IndexOf ( "rot" ) > -1 ) {
				m_rot_node = node;
				break;
			}
		}
		// 発射用配列
		m_fly_attacks = new List <Action>( BtlDef.ATTACK_FLY_ONE_MAX );
		// RotationCannon is the callback that turns the node, using the fixed time from
		// GetRotationFrameTime.
		m_weapon_rotation = new WeaponRotation( RotationCannon, GetRotationFrameTime() );
	}

	public override void Init () {
		base.Init ();
	}
	
	/// <summary>
	/// Attack power is refreshed every frame before the rotation step.
	/// </summary>
	public override void Exec () {
		// 演算
		CalcAttackParam();
		// 回転させる
		m_weapon_rotation.Exec();
	}
	
	public override void CalcAttackParam()
	{
		// Power is atk times SIM_PARAM_CHANGE_RATE; for example, atk 200 with a rate of 0.01 gives
		// 2. The bonus stays at 1.
		m_attack_param.power = m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE;
		m_attack_param.bonus = 1f;
	}

    // 発射する奴
    public void Shoot ( Vector3 tgt_pos, Vector3 offset_pos, float offset_rot_y, Ship enemy_ship, float wait_time = 0f ) {

		// ローカル変数化しなくても良いかなーと思ったけど、empty refが発生するかもなのでローカル変数化
		int					owner_pl_idx	= m_pl_idx;
		// The position is captured at call time, so the shells start from where the cannon was
		// when Shoot was called.
		Vector3				pos				= GetPosition();
		bool				shoot			= false;
		// Starts as the cannon's yaw and is overwritten by each valid slot; the last value becomes
		// the turn target and the effect angle.
		float				rot_y			= GetRotY();
		BtlMain				btl_main		= BtlMain.GetBtlMain();
        
		// Each call queues into its own list, which _Shoot takes when it starts.
		m_fly_attacks = new List <Action>( BtlDef.ATTACK_FLY_ONE_MAX );
		// This local keeps this call's list even if a later Shoot replaces the field before the
		// rotation reaches this call's action.
		List<Action>		fly_attacks		= m_fly_attacks;
        
        // 飛ぶヤツ発車
        // インスペクタでセットした数だけ弾を発射する
        // tgt_posの指定もできます
        // offset:自身の位置から発射位置へのオフセット量
        int attack_id = m_cl_cannon_data.attack_id;
        // Walks ATTACK_FLY_ONE_MAX slots of the fly table; a fly ID of 0 marks an empty slot.
        for ( int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i ++ ) {
            int fly_id = m_attack_data.fly[i];
            if ( fly_id == 0 ) {
                continue;
            }
            
            AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>( fly_id );
            
            // 敵の方向に向けて一定の位置に弾を発射する
            if ( fly_data.fly_type == FLY_TYPE.TARGET_POS ) {
                // 弾のオフセットを計算。現在値に敵方向へのベクトル値を計算して設定
                Vector3 fly_ofsset_pos	= Vector3.zero;
                float cos = BtlFunc.BtlSin( BtlFunc.DEGtoRAD( GetRotY() ) );
                float sin = BtlFunc.BtlCos( BtlFunc.DEGtoRAD( GetRotY() ) );

                fly_ofsset_pos.x	+= ( fly_data.tgt_offset_tate * cos + fly_data.tgt_offset_yoko * sin );
                fly_ofsset_pos.z	+= ( fly_data.tgt_offset_tate * sin - fly_data.tgt_offset_yoko * cos );
                
                // オフセットを設定したら方向を計算
                rot_y	= BtlFunc.CalcTargetAngleXZ( GetPosition() + fly_ofsset_pos, pos );
                // Each closure keeps its own copy of the angle computed at this point.
                float fly_rot_y = rot_y;
                // TARGET_POS shells get only the start position and angle, with no target ship,
                // target position or offsets.
                m_fly_attacks.Add( () => { btl_main.m_fly_manager.SetFlyObject( 
                    owner_pl_idx,
                    this, attack_id, fly_id,
                    pos,	fly_rot_y,
                    IsNoTimeStop(),
                    null, null,
                    Vector3.zero, Vector3.zero, 0f
                );});
                // Any slot that queues a closure makes the call start a rotation.
                shoot = true;
                
            }
            // ターゲットした位置に弾を投下する場合
            else if ( fly_data.fly_type == FLY_TYPE.TARGET_BOM ) {
                // The angle comes from tgt_pos and the captured position on the XZ plane.
                rot_y = BtlFunc.CalcTargetAngleXZ( tgt_pos, pos );
                float fly_rot_y = rot_y;
                // TARGET_BOM passes the enemy ship, target position and offsets on to the fly
                // manager.
                m_fly_attacks.Add( () => { btl_main.m_fly_manager.SetFlyObject(
                    owner_pl_idx,
                    this, attack_id, fly_id,
                    pos, fly_rot_y,		
                    IsNoTimeStop(),
                    null, enemy_ship,
                    tgt_pos, offset_pos, offset_rot_y
                );});
                shoot = true;
                
            }
            // ターゲットした位置に弾を発射する場合
            else if ( fly_data.fly_type == FLY_TYPE.TARGET_TAP ) {
                rot_y = BtlFunc.CalcTargetAngleXZ( tgt_pos, pos );
                float fly_rot_y = rot_y;
                // The arguments match the TARGET_BOM branch; only the fly data behind fly_id
                // differs.
                m_fly_attacks.Add( () => { btl_main.m_fly_manager.SetFlyObject(
                    owner_pl_idx,
                    this, attack_id, fly_id,
                    pos, fly_rot_y,		
                    IsNoTimeStop(),
                    null, enemy_ship,
                    tgt_pos, offset_pos, offset_rot_y
                ); } );
                shoot = true;
            }
            else {
                // An unknown fly type only raises a warning, and that slot fires nothing.
                BtlFunc.DEBUG_WARNING( "ATTACK_FLY_DATAが正しくありません" );
                BtlFunc.DEBUG_BREAK();
            }
        }

        // 弾が撃てる場合、同時に回転をスタート
		if ( shoot ) {
			// The field is restored before _Shoot starts because _Shoot reads m_fly_attacks, which
			// a later Shoot call may have replaced.
			Action shoot_action = () => { m_fly_attacks = fly_attacks; StartCoroutine ( _Shoot( rot_y, wait_time ) ); };
			// If the rotation is busy, the action is queued; otherwise the turn starts from the
			// current muzzle angle toward rot_y.
			if ( m_weapon_rotation.IsUsing() ) {
				m_weapon_rotation.AddAttack ( shoot_action );
			} else {
				m_weapon_rotation.Ready ( shoot_action, GetMuzzuleRotY(), rot_y );
			}
		}
    }

	private IEnumerator _Shoot ( float rot_y, float wait_time ) {
		// Captured before the wait, so a Shoot call during the wait does not change which shells
		// this run fires.
		List<Action> fly_attacks = m_fly_attacks;
        yield return new WaitForSeconds ( wait_time );
		
		foreach ( var fly_attack in fly_attacks ) {
			fly_attack ();
		}

        // エフェクトをセット
        for ( int j = 0; j < BtlDef.ATTACK_EFF_ONE_MAX; j ++ ) {
            // Effects use the final rot_y from Shoot; a zero entry is an empty slot.
            if ( m_attack_data.eff_play[j] != 0 ) {
                SetEffectPlay( m_attack_data.eff_play[j], rot_y, IsNoTimeStop(), false, -1f );
            }
        }
        // SEをセット
        for ( int j = 0; j < m_attack_data.se_id.Length; j ++ ) {
            // "NONE" marks an empty sound slot.
            if ( m_attack_data.se_id[j] != "NONE" ) {
                SeManager.PlaySE( m_attack_data.se_id[j] );
            }
        }

    }
	
	// 発射間隔を返す
	private int GetRotationFrameTime() {
		// A constant 10 is passed to WeaponRotation, whatever the cannon data says.
		return 10;
	}

	// 砲台を回転させる
	private void RotationCannon( float rot_y ) {
		if ( m_rot_node ) {
			// Subtracts the 90 that GetMuzzuleRotY adds back; for example, a target of 180 sets
			// the node yaw to 90, which reads back as 180.
			rot_y -= 90f;
			m_rot_node.rotation = Quaternion.Euler( 0f, rot_y, 0f );
		}
	}
	
	// 砲口の角度を返す
	private float GetMuzzuleRotY() {
		if ( m_rot_node ) {
			return m_rot_node.rotation.eulerAngles.y + 90f;
		}
		// With no turret node, rotation always starts from 0.
		return 0;
	}
	
	private void OnDestroy () {
		// Stops pending _Shoot coroutines so queued shells are not fired after the cannon is
		// destroyed.
		StopAllCoroutines ();
	}

	// ダメージ
	public override void Damage (BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y) {
		// 命中検知は行わないので、ダメージを与えない
		return;
	}
	
	public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id)	{}			// スプライト表示設定値設定
    /// <summary>
    /// HP and max HP are both fixed at 1, so any ratio taken from them is 1.
    /// </summary>
    public override float GetHP ()                                                  { return 1.0f;                  }   // HP取得
    public override float GetMaxHP () 												{ return 1.0f;                  }   // 最大HP取得
    public override int GetID() 													{ return 0;                     }   // ID取得

    public override Vector3 GetPosition ()											{ return transform.position;    }   // 位置取得
    public override Quaternion GetRotation ()                                       { return transform.rotation;    }   // 方向取得
    /// <summary>
    /// A radius of 0 goes with Damage ignoring every hit.
    /// </summary>
    public override float GetRadius() 												{ return 0f;                    }   // 命中判定の球の半径

    /// <summary>
    /// Always reported as alive, since the cannon has no HP of its own.
    /// </summary>
    public override bool IsLive() 													{ return true;                  }   // 生きているか(存在しているか)どうか
    public override int  GetEffectPlayStockMax ()                                   { return BtlDef.EFF_STOCK_CANNON_MAX; }    // エフェクト保存最大値取得
	public override Vector3 GetTargetCursorPos () 									{ return Vector3.zero; }

	public override void ApplyPassiveEffect_HP () {}

    /// <summary>
    /// Counters are never allowed for this object.
    /// </summary>
    public override bool IsCounterOK() { return false; }
}
