using UnityEngine;

/// <summary>
/// One mark over a battle object: a weapon's target, the aimed skill's target, or a victory
/// condition's target. It follows its object and frees itself when the object goes.
/// </summary>
public class BtlTargetMark : MonoBehaviour
{
	public enum Kind
	{
		NONE,
		TARGET,
		SKILL,
		CONDITION,
	}

	public Kind m_kind = Kind.NONE;
	public GameObject m_target;
	public int m_count;				// weapons sharing a TARGET mark
	public Vector3 m_offset = Vector3.up * 8f;

	public bool IsFree
	{
		get { return m_kind == Kind.NONE; }
	}

	public void Set(Kind kind, GameObject target)
	{
		m_kind = kind;
		m_target = target;
		m_count = 1;
		gameObject.SetActive(true);
		Exec();
	}

	public void Reset()
	{
		m_kind = Kind.NONE;
		m_target = null;
		m_count = 0;
		gameObject.SetActive(false);
	}

	public void Exec()
	{
		if (m_kind == Kind.NONE)
		{
			return;
		}
		if (m_target == null || !m_target.activeInHierarchy)
		{
			Reset();
			return;
		}
		BtlObject obj = m_target.GetComponent<BtlObject>();
		if (obj != null && !obj.IsLive())
		{
			Reset();
			return;
		}
		Vector3 pos = (obj != null) ? obj.GetPosition() + obj.GetTargetCursorPos() : m_target.transform.position;
		transform.position = pos + ((obj != null) ? Vector3.zero : m_offset);
		if (Camera.main != null)
		{
			transform.rotation = BtlFunc.CalcBillboard();
		}
	}
}
