/*
 * While a ship taken out of the dock waits for a spot, taps decide what happens to it. Tapping
 * another ship that is not of the main, gold or food resource type opens a building window to swap
 * the two; those three types only show a message. Tapping the selected ship itself or empty space
 * destroys the temp ship.
 */
using MenuPopUp;
using UnityEngine;

//ドック船出港中の詳細ステート
public class FleetSet_DockOut : FleetSetControllerBase {
	public override void Init(FleetSetManager mng) {
		base.Init(mng);
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
		SetCameraDragMovable(true);
		m_fleet_mng.onTapEvent = OnTapShip;
	}

	public override void Exec() {
		base.Exec();
	}

	private void OnTapShip(Vector2 tap_pos) {
		SimShip ship = null;
		if (TryGetHitSimShip(tap_pos, out ship)) {
			if (ship != SelectedShip) {
				ClShipData data = DataTableManager.GetData<ClShipData>(ship.m_ship_id);
				if (data.ship_type == BTL_SHIP_TYPE.MAIN || data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD) {
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_REPLACE_CANT_REPLACE"));
				}
				else {
					// ReplaceShip runs only on an OK reply; any other reply leaves this state as
					// it is.
					System.Action<WindowResponse.Reply> action = (rep) => {
						if (rep == WindowResponse.Reply.OK) {
							m_fleet_mng.ReplaceShip(ship, SelectedShip);
						}
					};

					ShipBuildingWindow.CreateAndOpen(ship.m_user_ship_id, SelectedShip.m_user_ship_id, action);
				}
			}
			else
				CancelDockOut();
		}
		else
			CancelDockOut();
	}

	private void CancelDockOut() {
		m_fleet_mng.DestroyTempUserShip();
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_REPLACE_CANCEL"));
	}
}
