/*
 * Tracks which ships are inside this trigger; the SimShip must sit on the entering collider's own
 * object to be found.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimIslandColCheckerChild : MonoBehaviour {
	List<SimShip> m_land_ship_list = new List<SimShip>();

	public List<SimShip> LandShipList {
		get {
			return m_land_ship_list;
		}
	}

	public void OnTriggerEnter(Collider col) {
		SimShip sim_ship = col.gameObject.GetComponent<SimShip>();
		// A ship that enters again before exiting is added again, and each exit removes one entry.
		if(sim_ship != null) {
			//入れる
			m_land_ship_list.Add(sim_ship);
		}
	}

	public void OnTriggerExit(Collider col) {
		SimShip sim_ship = col.gameObject.GetComponent<SimShip>();
		if(sim_ship != null) {
			if(m_land_ship_list.Contains(sim_ship)) {
				m_land_ship_list.Remove(sim_ship);
			}
		}
	}
}
