using UnityEngine;

/// <summary>
/// Pool of target marks (BtlTargetMark): weapon targets (shared, counted), the aimed skill's
/// target and the victory conditions' targets. Marks are copies of m_mark_prefab, or plain
/// objects without one.
/// </summary>
public class BtlTargetMarkManager : MonoBehaviour
{
	public const int MARK_MAX = 32;

	public GameObject m_mark_prefab;
	[SerializeField] private BtlTargetMark[] m_target_mark = new BtlTargetMark[0];

	public void Load()
	{
		if (m_target_mark != null && m_target_mark.Length > 0)
		{
			return;
		}
		m_target_mark = new BtlTargetMark[MARK_MAX];
		for (int i = 0; i < MARK_MAX; ++i)
		{
			GameObject obj = (m_mark_prefab != null) ? Instantiate(m_mark_prefab) as GameObject : new GameObject();
			obj.name = "target_mark_" + i;
			obj.transform.parent = transform;
			BtlTargetMark mark = obj.GetComponent<BtlTargetMark>();
			if (mark == null) { mark = obj.AddComponent<BtlTargetMark>(); }
			m_target_mark[i] = mark;
			obj.SetActive(false);
		}
	}

	public void Init()
	{
		foreach (BtlTargetMark mark in m_target_mark)
		{
			if (mark != null) { mark.Reset(); }
		}
	}

	public void Exec()
	{
		foreach (BtlTargetMark mark in m_target_mark)
		{
			if (mark != null && !mark.IsFree) { mark.Exec(); }
		}
	}

	public void LateExec()
	{
	}

	private int Find(BtlTargetMark.Kind kind, GameObject target)
	{
		for (int i = 0; i < m_target_mark.Length; ++i)
		{
			BtlTargetMark mark = m_target_mark[i];
			if (mark != null && mark.m_kind == kind && mark.m_target == target) { return i; }
		}
		return -1;
	}

	private int Set(BtlTargetMark.Kind kind, GameObject target)
	{
		if (target == null)
		{
			return -1;
		}
		int idx = Find(kind, target);
		if (idx >= 0)
		{
			return idx;
		}
		for (int i = 0; i < m_target_mark.Length; ++i)
		{
			if (m_target_mark[i] != null && m_target_mark[i].IsFree)
			{
				m_target_mark[i].Set(kind, target);
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Marks a weapon's target; count more weapons join a mark already there. Returns the mark.
	/// </summary>
	public int SetTargetMark(BtlObject tgt_obj, int count)
	{
		if (tgt_obj == null)
		{
			return -1;
		}
		int idx = Find(BtlTargetMark.Kind.TARGET, tgt_obj.gameObject);
		if (idx >= 0)
		{
			m_target_mark[idx].m_count += Mathf.Max(1, count);
			return idx;
		}
		idx = Set(BtlTargetMark.Kind.TARGET, tgt_obj.gameObject);
		if (idx >= 0)
		{
			m_target_mark[idx].m_count = Mathf.Max(1, count);
		}
		return idx;
	}

	public void SetSkillTargetMark(GameObject obj)
	{
		ResetSkillTargetMark();
		Set(BtlTargetMark.Kind.SKILL, obj);
	}

	public void SetConditionTargetMark(GameObject obj)
	{
		Set(BtlTargetMark.Kind.CONDITION, obj);
	}

	/// <summary>
	/// The condition mark of obj stays visible to the skill camera.
	/// </summary>
	public void SetConditionTargetMarkSkillCamera(GameObject obj)
	{
		int idx = Find(BtlTargetMark.Kind.CONDITION, obj);
		if (idx >= 0 && BtlMain.GetBtlMain() != null)
		{
			BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_target_mark[idx].gameObject);
		}
	}

	/// <summary>
	/// A weapon leaves its target's mark; the mark goes when no weapon is left.
	/// </summary>
	public void ResetTargetMark(int idx)
	{
		if (idx < 0 || idx >= m_target_mark.Length || m_target_mark[idx] == null)
		{
			return;
		}
		BtlTargetMark mark = m_target_mark[idx];
		if (mark.m_kind != BtlTargetMark.Kind.TARGET)
		{
			return;
		}
		if (--mark.m_count <= 0)
		{
			mark.Reset();
		}
	}

	/// <summary>
	/// Frees the weapon and skill marks of obj.
	/// </summary>
	public void ResetTargetMark(GameObject obj)
	{
		foreach (BtlTargetMark mark in m_target_mark)
		{
			if (mark != null && mark.m_target == obj && mark.m_kind != BtlTargetMark.Kind.CONDITION) { mark.Reset(); }
		}
	}

	public void ResetSkillTargetMark()
	{
		foreach (BtlTargetMark mark in m_target_mark)
		{
			if (mark != null && mark.m_kind == BtlTargetMark.Kind.SKILL) { mark.Reset(); }
		}
	}

	public void ResetConditionTargetMark(GameObject obj)
	{
		foreach (BtlTargetMark mark in m_target_mark)
		{
			if (mark != null && mark.m_kind == BtlTargetMark.Kind.CONDITION && mark.m_target == obj) { mark.Reset(); }
		}
	}
}
