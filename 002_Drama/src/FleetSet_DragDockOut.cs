/*
 * Drags a ship taken out of the dock the same way as FleetSet_DragBuild, but what happens on
 * release differs. A bad position (overlapping, outside the area or on an island) sends the camera
 * toward an empty space first. Then, if IsOverSimShipCount is true for the ship, the state goes to
 * DOCK_OUT to pick a ship to swap with; otherwise ReplaceShip places it without a swap.
 */
using UnityEngine;

//ドック出港中のドラッグステート
public class FleetSet_DragDockOut : FleetSetControllerBase {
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
			Vector2 deltaPos = Input.mousePosition - m_sim_main.GetCamera.m_camera.WorldToScreenPoint(SelectedShip.transform.position);
			MoveShipPlace(Input.mousePosition, deltaPos);
		} else {
			if (!m_fleet_mng.IsNotOverlapOtherShip(SelectedShip) || !SelectedShip.IsInsideFleetArea() || SimIslandColChecker.Instance.IsOnIsland(SelectedShip)) {
				SetEmptySpace();
			}
			if (SimFunc.IsOverSimShipCount(SelectedShip.m_user_ship_id)) {
				m_fleet_mng.ChangeFormationSetMode(FormationSetMode.DOCK_OUT);
			} else {
				m_fleet_mng.ReplaceShip(null, SelectedShip);
			}
		}
	}

	/// <summary>
	/// Moves the camera over 0.2 seconds with ease in-out toward the position from
	/// GetEmptySpacePos, keeping its rotation and orthographic size.
	/// </summary>
	private void SetEmptySpace() {
		var pos = m_fleet_mng.GetEmptySpacePos(SelectedShip);
		m_sim_main.GetCamera.MoveHorizontal(pos, m_sim_main.GetCamera.transform.rotation, m_sim_main.GetCamera.camera.orthographicSize, 0.2f, UITweener.Method.EaseInOut);
	}

}
