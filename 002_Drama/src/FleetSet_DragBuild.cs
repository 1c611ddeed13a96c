/*
 * Each frame while an unplaced ship is dragged, it follows the first touch or, when there are no
 * touches, the mouse while button 0 is held; once neither holds the state returns to BUILD_TEMP.
 * Entry hides the popup and locks camera drag.
 */
using UnityEngine;

//予約船ドラッグ中のステート
public class FleetSet_DragBuild : FleetSetControllerBase {
	public override void Init(FleetSetManager mng) {
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
		SetCameraDragMovable(false);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
	}
	public override void Exec() {
		base.Exec();
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
		DragMoveTempShip();
	}

	private void DragMoveTempShip() {
		if (Input.touchCount > 0) {
			MoveShipPlace(Input.touches[0].position, Input.touches[0].deltaPosition);
		} else if (Input.GetMouseButton(0)) {
			// For the mouse the delta is the cursor position minus the ship's screen position, not
			// the movement since the last frame.
			Vector2 deltaPos = Input.mousePosition - m_sim_main.GetCamera.m_camera.WorldToScreenPoint(SelectedShip.transform.position);
			MoveShipPlace(Input.mousePosition, deltaPos);
		} else {
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
		}
	}
}
