using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of labels that rise from a point of the field and fade (damage numbers, status texts).
/// Labels are copies of a prefab holding a UILabel, or plain objects with one.
/// </summary>
public class BtlFloatLabelPool
{
	private const float SHOW_TIME = 1.0f;
	private const float RISE_SPEED = 4.0f;

	private class Entry
	{
		public UILabel label;
		public float timer;
	}

	private readonly List<Entry> m_entries = new List<Entry>();
	private Transform m_parent;
	private GameObject m_prefab;
	private int m_max;

	public BtlFloatLabelPool(Transform parent, GameObject prefab, int max)
	{
		m_parent = parent;
		m_prefab = prefab;
		m_max = max;
	}

	public void Clear()
	{
		foreach (Entry e in m_entries)
		{
			e.timer = 0f;
			if (e.label != null) { e.label.gameObject.SetActive(false); }
		}
	}

	/// <summary>
	/// Shows text at pos; the oldest label is reused when all are in use.
	/// </summary>
	public UILabel Show(string text, Vector3 pos, Color color)
	{
		Entry entry = null;
		foreach (Entry e in m_entries)
		{
			if (e.timer <= 0f) { entry = e; break; }
		}
		if (entry == null && m_entries.Count < m_max)
		{
			entry = new Entry();
			GameObject obj = (m_prefab != null) ? Object.Instantiate(m_prefab) as GameObject : new GameObject();
			obj.name = "float_label_" + m_entries.Count;
			obj.transform.parent = m_parent;
			entry.label = obj.GetComponentInChildren<UILabel>();
			if (entry.label == null) { entry.label = obj.AddComponent<UILabel>(); }
			m_entries.Add(entry);
		}
		if (entry == null)
		{
			entry = m_entries[0];
			foreach (Entry e in m_entries)
			{
				if (e.timer < entry.timer) { entry = e; }
			}
		}
		entry.timer = SHOW_TIME;
		entry.label.text = text;
		entry.label.color = color;
		entry.label.gameObject.SetActive(true);
		entry.label.transform.position = pos;
		return entry.label;
	}

	public void Exec()
	{
		float dt = BtlFunc.GetFrameTimeConst();
		foreach (Entry e in m_entries)
		{
			if (e.timer <= 0f) { continue; }
			e.timer -= dt;
			e.label.transform.position += Vector3.up * RISE_SPEED * dt;
			e.label.alpha = Mathf.Clamp01(e.timer / SHOW_TIME);
			if (Camera.main != null) { e.label.transform.rotation = BtlFunc.CalcBillboard(); }
			if (e.timer <= 0f) { e.label.gameObject.SetActive(false); }
		}
	}
}
