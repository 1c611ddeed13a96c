using UnityEngine;

/// <summary>
/// Texts over objects whose passive values change ("ATK_RATE +10%"), shown only once the battle
/// has started (m_start_ok).
/// </summary>
public class BtlStatusChangeLabelManager : MonoBehaviour
{
	public const int LABEL_MAX = 16;

	public GameObject m_label_prefab;
	public bool m_start_ok;

	private BtlFloatLabelPool m_pool;

	private void Awake()
	{
		m_pool = new BtlFloatLabelPool(transform, m_label_prefab, LABEL_MAX);
	}

	private void Update()
	{
		if (m_pool != null) { m_pool.Exec(); }
	}

	public void Set(BtlObject target, PASSIVE_TYPE type, float value)
	{
		if (!m_start_ok || target == null || type == PASSIVE_TYPE.NONE || m_pool == null)
		{
			return;
		}
		m_pool.Show(string.Format("{0} {1:+0;-0}%", type, value * 100f), target.GetPosition() + Vector3.up * 8f, value >= 0f ? Color.cyan : Color.magenta);
	}

	public void Set(BtlObject target, PASSIVE_SKILL_TYPE type, float value)
	{
		Set(target, (PASSIVE_TYPE)(int)type, value);
	}
}
