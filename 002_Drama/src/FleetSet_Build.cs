/*
 * Placement state for an unplaced ship: on entry it shows the popup, which has usable sets only
 * when the ship overlaps no other ship, and the arrow, then enables camera drag. Every Exec keeps
 * both on the ship. Pressing the ship enters MOVE_TEMP, while tapping another ship only shows a
 * message.
 */
using UnityEngine;

public class FleetSet_Build : FleetSetControllerBase {
	public override void Init(FleetSetManager mng) {
		base.Init(mng);
		m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip(SelectedShip, m_fleet_mng.IsNotOverlapOtherShip(SelectedShip));
		m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(SelectedShip);
		SetCameraDragMovable(true);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
		m_fleet_mng.onPressEvent = OnPressTempShip;
		m_fleet_mng.onTapEvent = OnTapOtherBuildShip;
		if (!SelectedShip.IsInsideFleetArea() || !m_fleet_mng.IsNotOverlapOtherShip(SelectedShip) || SimIslandColChecker.Instance.IsOnIsland(SelectedShip)) {
			// ChangeMateral(true) marks a bad position; FleetSet_MoveTemp sets it back once the
			// ship no longer overlaps.
			SelectedShip.ChangeMateral(true);
		}
	}

	public override void Exec() {
		base.Exec();
		m_sim_main.GetSimUI.m_fleet_set_ui.MoveShipItemObject(SelectedShip);
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}

	private void OnPressTempShip(int fingerIndex, Vector2 fingerPos) {
		if (GetHitSelectedShip(fingerPos, SelectedShip)) {
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.MOVE_TEMP);
		}
	}

	//他の予約船のタップ判定
	private void OnTapOtherBuildShip(Vector2 tap_pos) {
		SimShip sim_ship = null;
		if (TryGetHitSimShip(tap_pos, out sim_ship)) {
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("PLEASE_COMPLETE_BUILD_SHIP"));
		}
	}
}
