using UnityEngine;

/// <summary>
/// A ship of the formation being edited: the tap object the editor selects, drags and swaps, with
/// the ship itself (EditShip, on the same object) and the placement it was built from.
/// m_index orders the ships when they are lined up and saved; ship_index is the number victory
/// conditions name the ship by.
/// </summary>
public class EditShipWrapper : EditTapObject
{
	private EditShip m_ship;
	private int m_file_id;
	private int m_placement_id;
	private Vector3 m_prev_position;

	public EditShip Ship
	{
		get { return m_ship; }
	}

	public int FILE_ID
	{
		get { return m_file_id; }
	}

	public int PLACEMENT_ID
	{
		get { return m_placement_id; }
	}

	public Vector3 Position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	/// <summary>
	/// Where the ship stood when it was selected or last put down; a drag that ends in a bad place
	/// goes back there.
	/// </summary>
	public Vector3 PrevPosition
	{
		get { return m_prev_position; }
	}

	/// <summary>
	/// Builds the ship of a placement at its offset (pos_x, pos_y) from the formation's start
	/// position.
	/// </summary>
	public void Load(SvShipAllData ship_all_data, BtlShipPlacementData placement_data, Vector3 anchor, int index)
	{
		m_file_id = placement_data.key.id;
		m_placement_id = placement_data.key.level;

		m_ship = gameObject.AddComponent<EditShip>();
		m_ship.Load(null, null, ship_all_data.ship_id, 0, index, ship_all_data);

		Load(placement_data.code_name, ship_all_data.level, index, index, TAP_OBJ_TYPE.NONE);
		// The ship's hit collider is what the editor taps, so the ship takes the tap layer.
		gameObject.layer = (int)ShipLayerType.SHIP;

		Position = anchor + new Vector3(ship_all_data.pos_x, 0.0f, ship_all_data.pos_y);
		m_prev_position = Position;
	}

	public void SetDirection(float dir, AD_TYPE ad)
	{
		m_ship.m_ad_type = ad;
		m_ship.SetDirection(dir);
	}

	public void SetPosition(Vector3 pos)
	{
		m_ship.SetPosition(pos);
	}

	public Vector3 GetPartOffset(SHIP_PART_TYPE part_type)
	{
		return m_ship.GetPartOffset(part_type);
	}

	public void ChangeMaterial(bool is_over)
	{
		m_ship.ChangeMaterial(is_over);
	}

	/// <summary>
	/// Selected: remembers where it stands and shows the ship's menu.
	/// </summary>
	public void Select()
	{
		m_prev_position = Position;
		EditMain.Instance.EditUI.Ship.Show(this);
	}

	/// <summary>
	/// No longer selected: the menu closes and the ship shows its normal colours.
	/// </summary>
	public void Release()
	{
		EditUI ui = EditMain.Instance.EditUI;
		if (ui.Ship.Target == this)
		{
			ui.Ship.Hide();
		}
		if (this != null && m_ship != null)
		{
			m_ship.ChangeMaterial(false);
		}
	}

	/// <summary>
	/// Moves by a distance on the sea (forts stay where they are).
	/// </summary>
	public void Move(Vector3 delta)
	{
		SetPosition(Position + delta);
	}

	/// <summary>
	/// The drag is over: where the ship stands now is where it goes back to next time.
	/// </summary>
	public void MoveEnd()
	{
		m_prev_position = Position;
		ChangeMaterial(false);
	}

	public bool CanReplace(EditShipWrapper to_ship)
	{
		return to_ship != null && m_ship.CanReplace(to_ship.m_ship);
	}

	/// <summary>
	/// Swaps places with another ship: this one takes its place, it takes this one's place before
	/// the drag, and they swap their order in the formation, so lining up keeps the swap.
	/// </summary>
	public void Replace(EditShipWrapper to_ship)
	{
		m_ship.Replace(m_prev_position, to_ship.m_ship);

		int index = m_index;
		m_index = to_ship.m_index;
		to_ship.m_index = index;

		int ship_idx = ship_index;
		ship_index = to_ship.ship_index;
		to_ship.ship_index = ship_idx;

		to_ship.m_prev_position = to_ship.Position;
	}

	public void SetInfoMode(bool mode_on)
	{
		m_ship.SetInfoMode(mode_on);
	}

	/// <summary>
	/// Draws the ship's grid (debug lines), once a frame while the ship's info is shown.
	/// </summary>
	public void ShowGrid()
	{
		if (m_ship.Grid != null)
		{
			m_ship.Grid.OnDrawGizmos();
		}
	}

	public override void OnTapEvent()
	{
		EditMain.Instance.FleetSetMng.SelectShip(this);
		ShowVictoryUI();
	}

	public override void Cancel()
	{
		Release();
	}

	protected override VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
	{
		return VICTORY_CONDITION_TGT_TYPE.SHIP;
	}
}
