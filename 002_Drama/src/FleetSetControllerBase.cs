using UnityEngine;

/// <summary>
/// Base of the fleet's mode controllers (FleetSet_*): the manager calls Init when its mode starts
/// and Exec every frame while it lasts. Holds what the modes share: the selected ship, camera
/// dragging, hit tests against ships, and dragging a ship over the sea.
/// </summary>
public class FleetSetControllerBase : MonoBehaviour
{
	// Layer of the sea the ships are dragged over.
	const int OCEAN_LAYER = 12;
	// Layer of the tappable objects on the island.
	const int TAP_OBJ_LAYER = 17;

	protected FleetSetManager	m_fleet_mng;
	protected SimMain			m_sim_main;

	// True from the first drag of the selected ship until the mode settles where it was dropped.
	protected bool				m_moving;

	protected SimShip SelectedShip
	{
		get { return m_fleet_mng.m_selected_sim_ship; }
	}

	public virtual void Init(FleetSetManager mng)
	{
		m_fleet_mng	= mng;
		m_sim_main	= SimMain.GetSimMain();
		m_moving	= false;
	}

	public virtual void Exec()
	{
	}

	protected void SetCameraDragMovable(bool movable)
	{
		if (m_sim_main != null)
		{
			m_sim_main.GetCamera.DragMovable = movable;
		}
	}

	/// <summary>
	/// Whether the touch is on the given ship, even behind another collider.
	/// </summary>
	protected bool GetHitSelectedShip(Vector2 pos, SimShip selected_ship)
	{
		if (selected_ship == null)
		{
			return false;
		}
		Ray ray = Camera.main.ScreenPointToRay(pos);
		foreach (RaycastHit hit in Physics.RaycastAll(ray))
		{
			if (hit.collider.gameObject.GetComponent<SimShip>() == selected_ship)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The nearest ship under the touch, if any.
	/// </summary>
	protected bool TryGetHitSimShip(Vector2 pos, out SimShip ship)
	{
		ship = null;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << TAP_OBJ_LAYER))
		{
			ship = hit.collider.gameObject.GetComponent<SimShip>();
		}
		return ship != null;
	}

	/// <summary>
	/// Drag handler of the moving modes: the selected ship follows the finger and is tinted while
	/// where it stands is not allowed.
	/// </summary>
	protected void OnDragMoveShip(Vector2 drag_pos, Vector2 delta)
	{
		m_moving = true;
		MoveShipPlace(drag_pos, delta);
		SimShip ship = SelectedShip;
		if (ship != null)
		{
			bool misplaced = !m_fleet_mng.IsNotOverlapOtherShip(ship) || !ship.IsInsideFleetArea() || SimIslandColChecker.Instance.IsOnIsland(ship);
			ship.ChangeMateral(misplaced);
		}
	}

	/// <summary>
	/// Moves the selected ship by the distance between the sea points under the touch now and one
	/// delta before; nothing moves when either misses the sea.
	/// </summary>
	protected void MoveShipPlace(Vector2 pos, Vector2 delta)
	{
		Vector3 drag_pos;
		Vector3 prev_pos;
		if (TryGetScreenToOceanPoint(pos, out drag_pos) && TryGetScreenToOceanPoint(pos - delta, out prev_pos))
		{
			if (SelectedShip != null)
			{
				SelectedShip.Move(drag_pos - prev_pos);
			}
		}
	}

	private bool TryGetScreenToOceanPoint(Vector2 pos, out Vector3 ocean_point)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << OCEAN_LAYER))
		{
			ocean_point = hit.point;
			return true;
		}
		ocean_point = Vector3.zero;
		return false;
	}
}
