/*
 * Ship subclass for a monster. Load marks every ship object as a monster and attaches a
 * DragonShipMotion, and Init records the enemy ship that clashes with it. While alive, each Exec
 * runs the AI and then the motion. When it is armed and not moving, the AI moves toward the
 * nearest attack target. After the clashed ship dies, it moves toward the nearest enemy ship in
 * the next line and sets m_out_my_line, so IsInMyLine reports false from then on.
 */
using UnityEngine;


public class DragonShip : Ship
{
	/// <summary>
	/// A frame count, converted to seconds with EXCEL_FRAME_RATE whenever the AI timer restarts.
	/// </summary>
	private const int AI_FRAME_TIME = 15;

	private ShipMotionController m_motion;
	private float m_ai_timer;
	private Ship m_tgt_ship;
	/// <summary>
	/// Set when the first AI move starts and never cleared in this class.
	/// </summary>
	private bool m_out_my_line;

	#region Public Functions
	
	public override void	Load( BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data )
	{
		base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);

		foreach (var so in GetShipObject())
		{
			so.m_obj_type = BTL_OBJ_TYPE.MONSTER;
		}

		// The motion component is created here, so Init and Exec depend on Load having run first.
		m_motion = gameObject.AddComponent<DragonShipMotion>();
		m_motion.Load();
	}
	
	public override void Init()
	{
		base.Init();
		m_motion.Init();

		eventClashed += (ship) => {
			// Ships from its own side and dead ships are ignored, so only a live enemy becomes the
			// target.
			if (ship.m_pl_idx == m_pl_idx) return;
			if (!ship.IsLive()) return;

			m_tgt_ship = ship;
		};
	}
	
	public override void Exec()
	{
		base.Exec();

		if (IsLive())
		{
			ExecAI();
			m_motion.Exec();
		}
	}
	
	public override UnityEngine.Vector3 GetPartOffset(SHIP_PART_TYPE part_type)
	{
		var offset = UnityEngine.Vector3.zero;

		switch( part_type )
		{
		case SHIP_PART_TYPE.Head:
			// Example: coll_size_x 10 with forward.x 1 puts the head at x +5 and the tail at -5. A
			// negative forward.x swaps them and also flips left and right along z. Unlisted parts
			// get a zero offset.
			offset.x = m_forward.x * (m_cl_level_data.coll_size_x * 0.5f);
			break;
		case SHIP_PART_TYPE.Tail:
			offset.x = -m_forward.x * (m_cl_level_data.coll_size_x * 0.5f);
			break;
		case SHIP_PART_TYPE.Left:
			offset.z = m_forward.x * (m_cl_level_data.coll_size_z * 0.5f);
			break;
		case SHIP_PART_TYPE.Right:
			offset.z = -m_forward.x * (m_cl_level_data.coll_size_z * 0.5f);
			break;
		}

		return offset;
	}
	
	protected override void LoadGrid()
	{
		base.LoadGrid();

		// モンスターのGridがモンスターの子にいないので、参照を設定しておく
		m_grid_base_node.parent = GetMdlNode();
	}

	/// <summary>
	/// Empty override: nothing runs for shaking on this ship type.
	/// </summary>
	protected override void ExecShake()
	{
	}
	
	protected override void PlaySinkingAnimation()
	{
		m_motion.PlayMotion(DragonShipMotion.DEATH);
		SeManager.PlaySE("BTL_45");
	}

	protected override void AddTapCollider()
	{
		var go = new GameObject( "tap_col" );
		// The collider object sits at the model's local origin. It is created around the ship's
		// centre position and starts disabled.
		go.transform.parent = m_model_ship.m_mdl.transform;
		go.transform.localPosition = Vector3.zero;

		m_tap_collider = go.AddComponent<MonsterTapParentCollider>();
		m_tap_collider.SetOwner(this);
		m_tap_collider.CreateCollider(GetCenterPos(), 0f);
		m_tap_collider.SetColliderEnabled(false);
	}
	#endregion Public Functions
	
	#region Private Function
	private void ExecAI()
	{
		// 耐久型は移動しない
		if (m_ad_type == AD_TYPE.DEFENSE) return;

		if (!CanAttack()) return;

		// The timer drains even while moving, but a new decision is made only when the ship is
		// stopped.
		m_ai_timer -= GetFrameTime();

		if (IsMove()) return;

		if (m_ai_timer <= 0)
		{
			m_ai_timer = BtlFunc.ChangeFrame2Sec (AI_FRAME_TIME, BtlDef.EXCEL_FRAME_RATE);

			var pos = Vector3.zero;

			if (m_tgt_ship == null)
			{
				// When no clash target exists and any live object already has a target, the ship
				// stays put.
				if (ExistAtkTarget()) return;

				var target = FindAtkTarget();
				if (target == null) return;
				
				pos = target.GetPosition();
			}
			else
			{
				// 生きている時は動かない
				if (m_tgt_ship.IsLive()) return;

				// 相手がいない艦艇の時も動かない
				if (!m_out_my_line && m_en_player.m_ship_manager.GetLiveCount(m_tgt_ship.m_current_line) < 1) return;

				var ship = GetNextTargetShip();
				if (ship != null)
				{
					pos = ship.GetHeadPosition();
				}
				else
				{
					var target = FindAtkTarget();
					if (target == null) return;
					
					pos = target.GetPosition();
				}
			}
			// 死んだことで発生したイベントなどでカメラを動かす可能性があるのでここでカメラを戻す
			var mode = BtlMain.GetBtlMain().m_btl_camera.m_mode;
			// These camera modes are set back to normal before moving.
			if (mode == BTL_CAMERA.BATTLE_START || mode == BTL_CAMERA.BATTLE_START_FORT || mode == BTL_CAMERA.BATTLE_UPDATE_LINE)
			{
				BtlMain.GetBtlMain().m_btl_camera.m_mode = BTL_CAMERA.BATTLE_NORMAL;
			}
			m_out_my_line = true;
			MoveToTarget(pos);
		}
	}

	// 攻撃可能かどうか
	private bool CanAttack()
	{
		// マスト設定されていない
		if (!m_transported) return false;

		// 全てのオブジェが壊れている
		foreach (var shipObject in GetShipObject())
		{
			// At least one live object that has a weapon is needed. An empty object list means it
			// cannot attack.
			if (shipObject.IsLive() && shipObject.m_has_weapon) return true;
		}

		return false;
	}

	// 攻撃対象が存在しているか
	private bool ExistAtkTarget()
	{
		foreach (var shipObject in m_ship_object)
		{
			if (!shipObject.IsLive()) continue;

			if (shipObject.ExistTarget()) return true;
		}

		return false;
	}

	private BtlObject FindAtkTarget()
	{
		BtlObject result = null;

		foreach (var shipObject in m_ship_object)
		{
			// 死んで入れば決して攻撃しない
			if (!shipObject.IsLive()) continue;

			var target = shipObject.FindTarget();
			if (target != null)
			{
				if (result == null)
				{
					result = target;
				}
				else
				{
					float cur_distance, new_distance;
					var dist = result.GetPosition() - GetShipPosition();
					cur_distance = dist.sqrMagnitude;
					new_distance = (target.GetPosition() - GetShipPosition()).sqrMagnitude;

					// Squared distances from the ship position are compared. On a tie the earlier
					// target is kept, because the test is strict.
					if (cur_distance > new_distance)
					{
						result = target;
					}
				}
			}
		}

		return result;
	}

	private Ship GetNextTargetShip()
	{
		var line = m_tgt_ship.m_current_line;
		var shipManager = m_en_player.m_ship_manager;
		var pos = GetHeadPosition();

		// ターゲットになった艦艇のラインの次のラインからターゲットを選択
		return shipManager.GetNearestShipByAnyLine(pos, ++line);
	}

	public override bool IsInMyLine()
	{
		return !m_out_my_line;
	}
	#endregion Private Function
}
