using UnityEngine;

/// <summary>
/// Arrow shape of a line skill's range, from its start to its reach; dragging it (layer 16 to
/// grab, layer 19 to drag over) turns it toward the dragged point.
/// </summary>
public class SkillAttackRangeStraight : MonoBehaviour
{
	private BtlObject m_owner;
	private Vector3 m_start;
	private float m_length;

	public void Show(BtlObject owner, Vector3 start, Vector3 end, float width)
	{
		m_owner = owner;
		m_start = start;
		Vector3 d = end - start;
		d.y = 0f;
		m_length = d.magnitude;
		gameObject.SetActive(true);
		Place(d, width);
	}

	private void Place(Vector3 dir, float width)
	{
		transform.position = m_start + dir * 0.5f;
		if (dir.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(dir);
		}
		transform.localScale = new Vector3(width, 1f, Mathf.Max(m_length, 0.01f));
	}

	/// <summary>
	/// Turns the arrow toward target, keeping its length.
	/// </summary>
	public void SetDrag(Vector3 target)
	{
		if (m_owner != null)
		{
			m_start = m_owner.GetPosition();
		}
		Vector3 d = target - m_start;
		d.y = 0f;
		if (d.sqrMagnitude < 0.0001f)
		{
			return;
		}
		Place(d.normalized * m_length, transform.localScale.x);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
