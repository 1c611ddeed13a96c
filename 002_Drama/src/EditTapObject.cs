using UnityEngine;

/// <summary>
/// Base of the formation editor's tap objects (the ship itself, its facilities, cannons and
/// soldiers): a tap object of the island (SimTapObject: kind and index) that also knows which
/// ship of the formation it belongs to, what it is called, and which victory condition target it
/// can be.
/// </summary>
public class EditTapObject : SimTapObject
{
	public int ship_index;		// the ship's index in the formation
	protected string m_name;	// shown by the victory condition panel
	protected int m_lv;

	public string Name
	{
		get { return m_name; }
	}

	/// <summary>
	/// Sets what the object is; index is its number on the ship (the ship's number for a ship).
	/// </summary>
	public void Load(string name, int lv, int ship_index, int index, TAP_OBJ_TYPE type)
	{
		m_name = name;
		m_lv = lv;
		this.ship_index = ship_index;
		Load(type, index);
	}

	/// <summary>
	/// The victory condition target this object can be; NONE for objects that cannot be one.
	/// </summary>
	protected virtual VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
	{
		return VICTORY_CONDITION_TGT_TYPE.NONE;
	}

	/// <summary>
	/// In victory condition mode, offers this object as a target (set or remove).
	/// </summary>
	protected void ShowVictoryUI()
	{
		EditMain main = EditMain.Instance;
		if (main == null || !main.m_victory_mode_on)
		{
			return;
		}
		VICTORY_CONDITION_TGT_TYPE tgt_type = GetVitoryCondTgtType();
		if (tgt_type == VICTORY_CONDITION_TGT_TYPE.NONE)
		{
			return;
		}
		int index = (tgt_type == VICTORY_CONDITION_TGT_TYPE.SHIP) ? -1 : m_index;
		bool is_set = main.FleetSetMng.HasVictoryCondition(tgt_type, ship_index, index);
		main.EditUI.VictoryCond.Show(m_name, is_set);
	}

	/// <summary>
	/// A tap collider on the editor's tap layer, standing on the object.
	/// </summary>
	protected BoxCollider AddTapCollider(Vector3 size)
	{
		BoxCollider col = gameObject.AddComponent<BoxCollider>();
		col.size = size;
		Vector3 center = Vector3.zero;
		center.y = size.y / 2;
		col.center = center;
		gameObject.layer = (int)ShipLayerType.SHIP;
		return col;
	}
}
