using UnityEngine;

/// <summary>
/// Shadow of a character: kept on the deck or the sea under its owner, at the unit type's size,
/// and hidden when the owner falls.
/// </summary>
public class CharaShadow : MonoBehaviour
{
	protected CharaBase m_owner;
	protected float m_size = 1f;

	public void SetOwner(CharaBase owner)
	{
		m_owner = owner;
	}

	public void SetSize(float size)
	{
		m_size = (size > 0f) ? size : 1f;
		transform.localScale = Vector3.one * m_size;
	}

	protected virtual void LateUpdate()
	{
		if (m_owner == null)
		{
			return;
		}
		if (!m_owner.IsLive())
		{
			gameObject.SetActive(false);
			return;
		}
		Vector3 pos = m_owner.GetPosition();
		pos.y = GetGroundHeight(pos) + 0.05f;
		transform.position = pos;
		transform.rotation = Quaternion.identity;
	}

	protected float GetGroundHeight(Vector3 pos)
	{
		int pl_idx, ship_idx, cell_idx;
		float deck_y;
		if (BtlTargetSearch.FindShipCell(pos, out pl_idx, out ship_idx, out cell_idx, out deck_y))
		{
			return deck_y;
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		return (btl_main != null) ? btl_main.GetOceanHeight() : 0f;
	}
}
