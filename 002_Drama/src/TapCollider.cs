using UnityEngine;

/// <summary>
/// The collider a tap on a ship hits (layer 9): it remembers which player's ship it belongs to so a
/// cannon tap can aim at that ship. Subclasses build the collider itself.
/// </summary>
public class TapCollider : MonoBehaviour
{
	public Ship Owner { get; protected set; }
	public int PlIndex { get; protected set; }
	public int ShipIndex { get; protected set; }
	/// <summary>
	/// World bounds of the collider when it was made; ships use its extents as their half size.
	/// </summary>
	public Bounds Bounds { get; protected set; }

	public virtual Collider BaseCollider
	{
		get { return null; }
	}

	public virtual void SetColliderEnabled(bool is_enabled)
	{
		Collider col = BaseCollider;
		if (col != null)
		{
			col.enabled = is_enabled;
		}
	}

	public virtual void SetOwner(Ship owner)
	{
		Owner = owner;
		PlIndex = owner.m_pl_idx;
		ShipIndex = owner.m_index;
	}

	public virtual void CreateCollider(Vector3 center, float radius = 0.0f)
	{
	}
}
