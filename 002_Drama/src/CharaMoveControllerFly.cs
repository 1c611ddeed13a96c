/*
 * Drives movement for flying characters on top of the base CharaMoveController. Most attack and
 * defense movement modes share one fly routine, while the AI-stop modes only request the idle
 * motion. The fly routine first steps toward a reserved point or target object through the base
 * CalcTargetMove, choosing idle when that call returns true and walk otherwise. It then adjusts
 * only height: toward the target's mast when that mast is not downed, otherwise toward the deck
 * cell underfoot or the ocean surface. Every move goes through SetPosition, and hitting a ship or
 * entering a fight reparents the character to the battle world.
 */
using UnityEngine;

/// <summary>
/// キャラコントロール(飛び系)
/// </summary>
[System.Serializable]
public class CharaMoveControllerFly : CharaMoveController
{
	//==============================================
	/// <summary>
	/// イニシャライズ
	/// </summary>
	public override void Load(CharaBase owner)
	{
		base.Load(owner);
	}

	//==============================================
	/// <summary>
	/// イニシャライズ
	/// </summary>
	public override void Init()
	{
		base.Init();
	}

	//==============================================
	/// <summary>
	/// AI停止船移動
	/// </summary>
	public override void ExecMove_AiStop_Ship()
	{
		CheckBoardingShipDead();
		m_owner.SetNextMotion(BTL_MOTION.IDLE, isForce: false);
	}

	//==============================================
	/// <summary>
	/// AI停止海移動
	/// </summary>
	public override void ExecMove_AiStop_Ocean()
	{
		m_owner.SetNextMotion(BTL_MOTION.IDLE, isForce: false);
	}

	//==============================================
	/// <summary>
	/// AI停止空中
	/// </summary>
	public override void ExecMove_AiStop_Air()
	{
		m_owner.SetNextMotion(BTL_MOTION.IDLE, isForce: false);
	}

	//==============================================
	/// <summary>
	/// 攻撃移動海
	/// </summary>
	public override void ExecMove_Attack_Ocean()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// 攻撃移動空中
	/// </summary>
	public override void ExecMove_Attack_Air()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// 攻撃移動船
	/// </summary>
	public override void ExecMove_Attack_Ship()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// 攻撃移動船員
	/// </summary>
	public override void ExecMove_Attack_Cannoneer()
	{
	}

	//==============================================
	/// <summary>
	/// 防御移動空中
	/// </summary>
	public override void ExecMove_Defense_Air()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// 防御移動自船
	/// </summary>
	public override void ExecMove_Defense_MyShip()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// 防御移動海
	/// </summary>
	public override void ExecMove_Defense_Ocean()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// マスト攻撃移動
	/// </summary>
	public override void ExecMove_Attack_Mast()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// マスト防御移動
	/// </summary>
	public override void ExecMove_Defense_Mast()
	{
		ExecMove_Fly();
	}

	//==============================================
	/// <summary>
	/// 防御移動船員
	/// </summary>
	public override void ExecMove_Defense_Cannoneer()
	{
	}

	//==============================================
	/// <summary>
	/// 影セットアップ
	/// </summary>
	public override void SetupShadow()
	{
		// GetComponentInChildren also checks the owner itself; the first PackedSprite found hosts
		// the flying shadow, and if none exists m_shadow is left untouched.
		PackedSprite shadowSprite = m_owner.GetComponentInChildren<PackedSprite>();
		if(shadowSprite != null)
		{
			m_owner.m_shadow = shadowSprite.gameObject.AddComponent<CharaShadowFly>();
			m_owner.m_shadow.SetOwner(m_owner);
			// Shadow size comes from the unit type data, so each unit type can scale its own
			// shadow.
			m_owner.m_shadow.SetSize(m_owner.m_cl_unit_type_data.shadow_size);
		}
	}

	//==============================================
	/// <summary>
	/// 移動ターゲット
	/// </summary>
	/// <returns></returns>
	private bool IsTargetMove()
	{
		bool bRet = false;
		// A valid reserved point is enough on its own; the target object is only checked when no
		// point is reserved, and with neither the character makes no horizontal move.
		if (m_reserve_point.IsValid())
		{
			bRet = true;
		}
		else if (m_owner.m_tgt_object != null)
		{
			bRet = true;
		}

		return bRet;
	}

	//==============================================
	/// <summary>
	/// マスト攻撃移動判定
	/// </summary>
	/// <returns></returns>
	private bool IsMastMove()
	{
		// The null check runs first, so the mast state is read only when a target exists.
		if (m_owner.m_tgt_object != null && m_owner.m_tgt_object.m_obj_mast_data.mast_state != BTL_MAST_STATE.DOWNED)
		{
			return true;
		}

		return false;
	}

	//==============================================

	/// <summary>
	/// 飛び移動
	/// </summary>
	private void ExecMove_Fly()
	{
		bool bTargetMove = IsTargetMove();
		if (bTargetMove)
		{
			Vector3 tgt_position = GetTargetPos();	// ターゲット座標
			float tgt_radius = GetTargetRadius();	// ターゲット半径
			float my_speed = m_owner.GetMoveSpeed(isJihatu: false);		// 自分の速度
			float range = m_owner.GetAttackRange();		// 射程
			// isDirect is true when CheckAttackRange reports the target as out of range from the
			// current position.
			var isDirect = !m_owner.CheckAttackRange(m_owner.GetPosition(), tgt_position, tgt_radius);
			if(CalcTargetMove(tgt_position, range, my_speed, isDirect))
			{
				// When CalcTargetMove returns true, a reserved point is treated as used up: it is
				// cleared and the owner's recalc timer is set to 0, so later calls fall back to
				// the target object.
				if(m_reserve_point.IsValid())
				{
					m_reserve_point.Init();
					m_owner.m_tgt_recalc_timer = 0f;
				}

				m_owner.SetNextMotion(BTL_MOTION.IDLE, isForce: false);
			}
			else
			{
				m_owner.SetNextMotion(BTL_MOTION.WALK, isForce: false);
			}
		}

		// マスト攻撃の時
		bool bMastMove = IsMastMove();
		// The height step runs on every call, even when there was no target to move toward, so
		// altitude keeps converging.
		if (bMastMove)
		{
			ExecMove_Fly_Mast();
		}
		else
		{
			ExecMove_Fly_Normal();
		}
	}

	//==============================================
	/// <summary>
	/// マスト攻撃移動
	/// </summary>
	private void ExecMove_Fly_Mast()
	{
		// Aim height is the target object's y plus this unit type's vertical offset.
		float tgt_y = m_owner.m_tgt_object.GetPosition().y + m_owner.m_cl_unit_type_data.offset_y;
		var position = this.m_owner.GetPosition();
		float move_y = (tgt_y - position.y) * BtlDef.FLY_Y_SPEED_RATE;
		float y_lim = m_owner.GetMoveSpeed(isJihatu: false) * BtlDef.MAST_MOVE_SPEED_RATE;
		// The step is proportional to the gap and then clamped. For example, with a gap of 4 and a
		// rate of 0.1 the step is 0.4, and if speed times MAST_MOVE_SPEED_RATE is 0.3 the step
		// becomes 0.3.
		move_y = BtlFunc.Clampf(move_y, -y_lim, y_lim);

		position.y += move_y;
		SetPosition(position, true);		
	}

	//==============================================
	/// <summary>
	/// 飛び移動ノーマル
	/// </summary>
	private void ExecMove_Fly_Normal()
	{
		bool bShip = false;
		int cr_player_idx = -1;
		int cr_ship_idx = 0;
		int cr_cell_idx = -1;
		float cr_tgt_y = 0f;

		// 船の上かどうか
		bShip = CalcMyFootCellInfo(out cr_ship_idx, out cr_player_idx, out cr_cell_idx, out cr_tgt_y);

		// 甲板上にいるとき
		if (bShip)
		{
			// 敵の時は次のセルの位置に移動して、行き先のYが現在のYより上なら、Move先更新
			int cr_opposit_pl_idx = BtlFunc.GetOppositePlIdx(this.m_owner.m_pl_idx);
			// The look-ahead happens only on the opposite player's ship. If the next cell exists
			// (not -1) and is higher, its height is used instead, so the flier rises before it
			// reaches a raised cell.
			if (cr_ship_idx == cr_opposit_pl_idx)
			{
				int next_cell = m_owner.CalcNextCell(cr_ship_idx, cr_player_idx, cr_cell_idx);
				if (next_cell != -1)
				{
					var next_pos = m_owner.GetShipCellCenterPosition(cr_ship_idx, cr_player_idx, next_cell);
					if (next_pos.y > cr_tgt_y)
					{
						cr_cell_idx = next_cell;
						cr_tgt_y = next_pos.y;
					}
				}
			}

			// 目標オフセットY加算
			cr_tgt_y += m_owner.m_cl_unit_type_data.offset_y;

			// セルが船だったら
			ShipBase enemy_ship = BtlMain.GetBtlMain().m_player[cr_ship_idx].m_ship[cr_player_idx];
			// The height is adjusted only when the chosen cell is a ship cell; otherwise y stays
			// the same this call.
			if (enemy_ship.Grid.IsShip(cr_cell_idx) == true)
			{
				SetTargetYLerp(cr_tgt_y);
			}
		}
		// 海の上
		else
		{
			// Over the ocean the aim is the ocean height plus DOWN_OCEAN_HEIGHT plus the unit
			// offset.
			cr_tgt_y = BtlMain.GetBtlMain().GetOceanHeight() + BtlDef.DOWN_OCEAN_HEIGHT;
			cr_tgt_y += m_owner.m_cl_unit_type_data.offset_y;
			SetTargetYLerp(cr_tgt_y);
		}
	}

	//==============================================
	/// <summary>
	/// ターゲットYをLERPでセットする
	/// </summary>
	/// <param name="tgt_y"></param>
	private void SetTargetYLerp(float tgt_y)
	{
		var position = this.m_owner.GetPosition();
		float move_y = (tgt_y - position.y) * BtlDef.FLY_Y_SPEED_RATE;
		// The step limit here is half the move speed, while the mast version uses
		// MAST_MOVE_SPEED_RATE instead.
		float y_lim = m_owner.GetMoveSpeed(isJihatu: false) * 0.5f;
		move_y = BtlFunc.Clampf(move_y, -y_lim, y_lim);

		position.y += move_y;
		SetPosition(position, true);
	}

	//==============================================
	/// <summary>
	/// 親をワールドに
	/// </summary>
	public void SetParentWorld()
	{
		// Setting both indices to -1 marks the character as not on any ship; reparenting to the
		// battle world stops it from following a ship's transform.
		m_owner.m_ship_pl_idx = -1;
		m_owner.m_ship_idx = -1;

		m_owner.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
	}

	//==============================================
	/// <summary>
	/// セットポジション
	/// </summary>
	public override void SetPosition(Vector3 pos, bool jihatu)
	{
		// The jihatu flag is ignored. The position is forced first and collision is run after the
		// move.
		m_owner.SetForcePosition(pos);
		MoveCollision();
	}

	//==============================================
	/// <summary>
	/// 重力を返す
	/// </summary>
	/// <returns></returns>
	public override float GetGravity()
	{
		return BtlDef.GRAVITY;
	}

	//==================================================
	/// <summary>
	/// 戦闘状態になる
	/// </summary>
	public override void SetFight()
	{

		SetParentWorld();
	}

	//==================================================
	/// <summary>
	/// 海に当たった
	/// </summary>
	public override void HitOcean()
	{
		base.HitOcean();

		// The base handling runs first, and m_ocean is then set to false.
		m_ocean = false;
	}

	//==================================================
	/// <summary>
	/// マスト攻撃できるかどうかを返す
	/// </summary>
	/// <returns></returns>
	public override bool IsMastAttackOK()
	{
		// Flying units always allow mast attacks.
		return true;
	}

	//==================================================
	/// <summary>
	/// 船に当たった
	/// </summary>
	public override void HitShip()
	{
		base.HitShip();

		// After the base ship-hit handling, the character is detached from any ship.
		SetParentWorld();
	}

}
