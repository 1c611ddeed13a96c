/*
 * Lets a placed ship be dragged to a new spot: Init hides the popup, locks camera drag and wires
 * the drag and tap handlers. The end of the drag is driven by m_proc through Unity's Update rather
 * than by Exec, so it keeps running whenever the component updates.
 */
using UnityEngine;

//移動中の詳細ステート
public class FleetSet_Move : FleetSetControllerBase {
	private const int m_wait_frame = 2;

	/// <summary>
	/// Reset only in Init; with m_wait_frame at 2, WaitFrame counts up on two Updates and calls
	/// MoveEnd on the third.
	/// </summary>
	private int m_frame_count;
	private SimShip m_moved_ship;
	private Procedure m_proc = new Procedure();

	private void Update() {
		m_proc.Execute();
	}

	public override void Init(FleetSetManager mng) {
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
		SetCameraDragMovable(false);
		m_fleet_mng.onDragMoveEvent = OnDragMoveShip;
		m_fleet_mng.onDragEndEvent = OnDragEndMoveShip;
		m_fleet_mng.onTapEvent = OnTapMoveShip;
		m_frame_count = 0;
	}

	public override void Exec() {
		base.Exec();
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}

	//ドラッグ終了時処理（終了後数フレーム後処理を継続し、座標振り分け後に終了処理実行）
	private void OnDragEndMoveShip(Vector2 end_pos) {
		m_moved_ship = SelectedShip;
		m_proc.Func = WaitFrame;
	}

	private void WaitFrame() {
		if(m_frame_count < m_wait_frame) {
			++m_frame_count;
			return;
		}
		MoveEnd();
	}

	//移動終了処理
	private void MoveEnd() {
		//座標振り分け
		var m_position = m_moved_ship.transform.position;
		// Snaps to whole units: (3.4, 0, -2.6) becomes (3, 0, -3).
		m_moved_ship.transform.position = new Vector3(Mathf.RoundToInt(m_position.x), Mathf.RoundToInt(m_position.y), Mathf.RoundToInt(m_position.z));
		m_proc.Func = null;
		m_moving = false;
		
		//艦が所定域外にある場合
		if (!m_moved_ship.IsInsideFleetArea() ||SimIslandColChecker.Instance.IsOnIsland(m_moved_ship)) {
			m_fleet_mng.ResetShipPos(m_moved_ship, Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT"));
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
		}
		//艦艇が重なっていない場合
		else if (m_fleet_mng.IsNotOverlapOtherShip(m_moved_ship)) {
			// Only this branch saves m_ship_pos and calls SetShipPos. In the overlapping branch
			// the ship stays where it was dropped, and FleetSet_Select's Init then passes can_set
			// false, so the popup stays hidden.
			m_moved_ship.m_ship_pos = m_moved_ship.transform.localPosition;
			m_fleet_mng.SetShipPos();
			m_moved_ship.ChangeMateral(false);
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
		}
		//艦艇が重なっている場合
		else {
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
		}
	}

	private void OnTapMoveShip(Vector2 tap_pos) {
		// Taps are ignored until MoveEnd clears m_moving.
		if (m_moving)
			return;

		m_fleet_mng.ConfirmShipPos();
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.NONE);
	}
}
