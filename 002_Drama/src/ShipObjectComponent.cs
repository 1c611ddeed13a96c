using UnityEngine;

/// <summary>
/// A part of a ship facility (weapon, resource, trap, ram) on the facility's own object. The
/// facility (ShipObject) loads, inits, runs and damages its parts.
/// </summary>
public class ShipObjectComponent : MonoBehaviour
{
	protected ShipObject m_ship_obj;			// the facility it belongs to
	protected ClShipObjectData m_ship_obj_data;
	protected int m_pl_idx;

	public virtual void Load()
	{
		m_ship_obj = GetComponent<ShipObject>();
		m_ship_obj_data = m_ship_obj.m_cl_ship_obj_data;
		m_pl_idx = m_ship_obj.m_pl_idx;
	}

	public virtual void Init(int ship_idx) { }
	public virtual void Exec() { }

	/// <summary>
	/// The facility has been destroyed.
	/// </summary>
	public virtual void ObjectDestroy() { }

	public virtual bool ExistTarget() { return false; }
	public virtual BtlObject FindTarget() { return null; }

	/// <summary>
	/// The facility took a hit.
	/// </summary>
	public virtual void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, float huki_rot_y) { }
}
