using UnityEngine;

/// <summary>
/// Tap collider of a ship: a box of the ship's collision size (ClShipLevelData.coll_size_*) centred
/// on the grid centre.
/// </summary>
public class ShipTapCollider : TapCollider
{
	[SerializeField] protected BoxCollider m_collider;

	public override Collider BaseCollider
	{
		get { return m_collider; }
	}

	/// <summary>
	/// center is a world point; radius, when above 0, is the least half size of the box.
	/// </summary>
	public override void CreateCollider(Vector3 center, float radius = 0.0f)
	{
		m_collider = gameObject.GetComponent<BoxCollider>();
		if (m_collider == null)
		{
			m_collider = gameObject.AddComponent<BoxCollider>();
		}
		Vector3 size = Vector3.one;
		if (Owner != null && Owner.m_cl_level_data != null)
		{
			ClShipLevelData data = Owner.m_cl_level_data;
			size.Set(Mathf.Max(data.coll_size_x, 1f), Mathf.Max(data.coll_size_y, 1f), Mathf.Max(data.coll_size_z, 1f));
		}
		if (radius > 0f)
		{
			size = Vector3.Max(size, Vector3.one * radius * 2f);
		}
		m_collider.size = size;
		m_collider.center = transform.InverseTransformPoint(center);
		Bounds = m_collider.bounds;
	}
}
