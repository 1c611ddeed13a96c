/*
 * Records every hit reported to OnDamaged in a bounded history and, once Load has built the label
 * pool, shows the amount as a coloured floating label above the target. Load must run before any
 * label can appear. Init empties the pool and the history for a fresh battle, and Update steps the
 * pool every frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage numbers over struck objects (on the BtlSpriteManager object; ShipObject and CharaBase
/// raise eventDamaged into OnDamaged). It also keeps the last damages shown.
/// </summary>
public class BtlDamageLabelManager : MonoBehaviour
{
	public const int LABEL_MAX = 24;
	/// <summary>
	/// When a 33rd entry is added, the oldest one is dropped, so History never holds more than 32.
	/// </summary>
	public const int HISTORY_MAX = 32;

	/// <summary>
	/// One damage shown.
	/// </summary>
	public struct DamageLog
	{
		public BtlObject target;
		public int damage;
		public DAMAGE_LABEL_TYPE type;
	}

	public GameObject m_label_prefab;

	private BtlFloatLabelPool m_pool;
	private List<DamageLog> m_history = new List<DamageLog>();

	public List<DamageLog> History
	{
		get { return m_history; }
	}

	public void Load()
	{
		m_pool = new BtlFloatLabelPool(transform, m_label_prefab, LABEL_MAX);
	}

	public void Init()
	{
		if (m_pool != null) { m_pool.Clear(); }
		m_history.Clear();
	}

	private void Update()
	{
		if (m_pool != null) { m_pool.Exec(); }
	}

	public void OnDamaged(BtlObject obj, float damage, DAMAGE_LABEL_TYPE type, float label_y)
	{
		if (obj == null)
		{
			return;
		}
		DamageLog log;
		log.target = obj;
		// The cast truncates toward zero, so a hit of 12.9 is logged as 12.
		log.damage = (int)damage;
		log.type = type;
		m_history.Add(log);
		if (m_history.Count > HISTORY_MAX)
		{
			m_history.RemoveAt(0);
		}
		// The hit is logged before this check, so the history still fills when Load never ran.
		if (m_pool == null)
		{
			return;
		}
		// For a heal the amount is negated before the "+" is added: -30.7 becomes -30, then 30,
		// and shows as "+30".
		string text = (type == DAMAGE_LABEL_TYPE.HEAL) ? "+" + (-(int)damage) : ((int)damage).ToString();
		m_pool.Show(text, obj.GetPosition() + Vector3.up * label_y, GetColor(type));
	}

	private static Color GetColor(DAMAGE_LABEL_TYPE type)
	{
		switch (type)
		{
		case DAMAGE_LABEL_TYPE.HEAL: return Color.green;
		case DAMAGE_LABEL_TYPE.BIG_ATTACK:
		case DAMAGE_LABEL_TYPE.BIG_DEFENSE: return Color.yellow;
		case DAMAGE_LABEL_TYPE.NORMAL_DEFENSE:
		case DAMAGE_LABEL_TYPE.SMALL_DEFENSE: return Color.red;
		}
		// Any type not listed above gets white.
		return Color.white;
	}
}
