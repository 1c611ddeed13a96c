using UnityEngine;

/// <summary>
/// The range shapes of the aimed skill: a circle (SkillAttackRangeCircle) for circle skills and an
/// arrow (SkillAttackRangeStraight) for line skills, made from their prefabs when first shown.
/// The one in the battle scene is Instance; without one nothing is drawn.
/// </summary>
public class SkillAttackRangePool : MonoBehaviour
{
	public static SkillAttackRangePool Instance { get; private set; }

	public GameObject m_circle_prefab;
	public GameObject m_straight_prefab;

	private SkillAttackRangeCircle m_circle;
	private SkillAttackRangeStraight m_straight;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this) { Instance = null; }
	}

	/// <summary>
	/// Makes the shapes ahead of use.
	/// </summary>
	public static void Load()
	{
		if (Instance == null)
		{
			return;
		}
		Instance.GetCircle();
		Instance.GetStraight();
		HideAll();
	}

	private SkillAttackRangeCircle GetCircle()
	{
		if (m_circle == null)
		{
			GameObject obj = (m_circle_prefab != null) ? Instantiate(m_circle_prefab) as GameObject : new GameObject("skill_range_circle");
			obj.transform.parent = transform;
			m_circle = obj.GetComponent<SkillAttackRangeCircle>();
			if (m_circle == null) { m_circle = obj.AddComponent<SkillAttackRangeCircle>(); }
		}
		return m_circle;
	}

	private SkillAttackRangeStraight GetStraight()
	{
		if (m_straight == null)
		{
			GameObject obj = (m_straight_prefab != null) ? Instantiate(m_straight_prefab) as GameObject : new GameObject("skill_range_straight");
			obj.transform.parent = transform;
			m_straight = obj.GetComponent<SkillAttackRangeStraight>();
			if (m_straight == null) { m_straight = obj.AddComponent<SkillAttackRangeStraight>(); }
		}
		return m_straight;
	}

	/// <summary>
	/// Shows the range of owner's skill: a circle of size at center, or an arrow from center to end
	/// for line skills.
	/// </summary>
	public static void ShowSkillRange(BtlObject owner, SKILL_ATTACK_RANGE_TYPE type, Vector3 center, Vector3 end, float size)
	{
		if (Instance == null)
		{
			return;
		}
		HideAll();
		switch (type)
		{
		case SKILL_ATTACK_RANGE_TYPE.LINE_HIT:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ:
			Instance.GetStraight().Show(owner, center, end, Mathf.Max(size, 1f));
			break;
		case SKILL_ATTACK_RANGE_TYPE.NONE_HIT:
		case SKILL_ATTACK_RANGE_TYPE.NONE_RANGE:
			break;
		default:
			Instance.GetCircle().Show(center, Mathf.Max(size, 1f));
			break;
		}
		if (owner != null && BtlMain.GetBtlMain() != null)
		{
			SkillManager skill = BtlMain.GetBtlMain().m_skill_manager;
			if (Instance.m_circle != null) { skill.AddSkillCameraObject(Instance.m_circle.gameObject); }
			if (Instance.m_straight != null) { skill.AddSkillCameraObject(Instance.m_straight.gameObject); }
		}
	}

	public static void HideAll()
	{
		if (Instance == null)
		{
			return;
		}
		if (Instance.m_circle != null) { Instance.m_circle.Hide(); }
		if (Instance.m_straight != null) { Instance.m_straight.Hide(); }
	}
}
