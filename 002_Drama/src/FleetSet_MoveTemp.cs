/*
 * Moves an unplaced ship the same way as FleetSet_Move, but frame counting runs from Exec. A drag
 * end sets m_is_move_end, which stops the arrow updates and starts the count. MoveEnd then snaps
 * the position, saves m_ship_pos only when nothing overlaps, tints the ship when it does, and
 * returns to BUILD_TEMP either way.
 */
using UnityEngine;

//予約船移動中の詳細ステート
public class FleetSet_MoveTemp : FleetSetControllerBase {
	private const int m_wait_frame = 2;

	private bool m_is_move_end;
	private int m_frame_count;

	public override void Init(FleetSetManager mng) {
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
		SetCameraDragMovable(false);
		m_fleet_mng.onDragMoveEvent = OnDragMoveShip;
		m_fleet_mng.onDragEndEvent = OnDragEndMoveTemp;
		m_fleet_mng.onTapEvent = OnTapTempShip;
		m_is_move_end = false;
	}

	public override void Exec() {
		base.Exec();
		if (!m_is_move_end) {
			m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
		}else {
			WaitFrame();
		}
	}

	private void OnDragEndMoveTemp(Vector2 end_pos) {
		m_is_move_end = true;
	}

	private void WaitFrame() {
		if(m_frame_count < m_wait_frame) {
			++m_frame_count;
			return;
		}
		MoveEnd();
	}

	//移動終了時処理
	private void MoveEnd() {
		var m_position = SelectedShip.transform.position;
		SelectedShip.transform.position = new Vector3(Mathf.RoundToInt(m_position.x), Mathf.RoundToInt(m_position.y), Mathf.RoundToInt(m_position.z));
		bool is_correct_pos = m_fleet_mng.IsNotOverlapOtherShip(SelectedShip);
		if (is_correct_pos) {
			SelectedShip.m_ship_pos = SelectedShip.transform.localPosition;
		}
		// The tint is cleared for a valid position and set for an overlapping one; FleetSet_Build
		// reads the same overlap check to decide whether the popup sets are usable.
		SelectedShip.ChangeMateral(!is_correct_pos);
		m_moving = false;
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
	}

	private void OnTapTempShip(Vector2 tap_pos) {
		if (m_moving)
			return;
		// A tap outside a move goes straight back to BUILD_TEMP without snapping or saving the
		// position.
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
	}
}
