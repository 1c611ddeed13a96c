/*
 * Default state for a placed ship: on entry it shows the popup, which has usable sets only when
 * the ship overlaps no other ship, and the arrow, and allows camera drag. Pressing the selected
 * ship enters MOVE_SHIP, and any tap confirms positions and leaves the mode.
 */
using UnityEngine;

//艦隊の艦艇選択ステート
public class FleetSet_Select : FleetSetControllerBase {
	public override void Init(FleetSetManager mng) {
		base.Init(mng);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
		m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip(SelectedShip, m_fleet_mng.IsNotOverlapOtherShip(SelectedShip));
		m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(SelectedShip);
		SetCameraDragMovable(true);
		m_fleet_mng.onPressEvent = OnPressSelectedShip;
		m_fleet_mng.onTapEvent = OnTapOtherSelectShip;
	}

	public override void Exec() {
		base.Exec();
		m_sim_main.GetSimUI.m_fleet_set_ui.MoveShipItemObject(SelectedShip);
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}

	//艦隊内の艦艇をタップしたかの判定
	private void OnPressSelectedShip(int fingerIndex, Vector2 fingerPos) {
		// A press over a UI element is ignored, so pressing a popup button does not start a move.
		if (UIManager.IsHit(ref fingerPos))
			return;
        if (GetHitSelectedShip(fingerPos, SelectedShip)) {
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.MOVE_SHIP);
		}
	}

	//艦隊内の他の艦艇をタップした時の処理
	private void OnTapOtherSelectShip(Vector2 tap_pos) {
		m_fleet_mng.ConfirmShipPos();
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.NONE);
	}
}
