using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build-time gauges over the landmarks and ships being built or upgraded; one gauge per target,
/// shown while its time runs and put back when the target sets a zero time.
/// </summary>
public class SimBuildProduct : MonoBehaviour
{
	const string GAUGE_PATH = "Assets/Resources/Prefabs/Interfaces/Sim/uiHPBar02_build.prefab";

	// Height above the target at which the gauge floats.
	public float m_offset_height = 10.0f;

	private Object m_gauge_prefab;
	private Dictionary<GameObject, SimGauge> m_gauges = new Dictionary<GameObject, SimGauge>();
	private List<SimGauge> m_free = new List<SimGauge>();

	public void Load()
	{
		m_gauge_prefab = ResourceLoader.Load(GAUGE_PATH);
	}

	/// <summary>
	/// max is the whole build time and now the seconds left; a max of 0 removes the target's gauge.
	/// </summary>
	public void SetBuildGauge(GameObject target, float max, float now)
	{
		SimGauge gauge;
		m_gauges.TryGetValue(target, out gauge);

		if (max <= 0f)
		{
			if (gauge != null)
			{
				gauge.gameObject.SetActive(false);
				m_free.Add(gauge);
			}
			m_gauges.Remove(target);
			return;
		}

		if (gauge == null)
		{
			gauge = GetGauge();
			m_gauges[target] = gauge;
		}
		gauge.SetTime(max, now);
		MoveGauge(gauge, target);
	}

	private SimGauge GetGauge()
	{
		if (m_free.Count > 0)
		{
			SimGauge reused = m_free[m_free.Count - 1];
			m_free.RemoveAt(m_free.Count - 1);
			reused.gameObject.SetActive(true);
			return reused;
		}

		GameObject obj = Instantiate(m_gauge_prefab) as GameObject;
		obj.transform.parent = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		obj.transform.localScale = Vector3.one;
		return obj.GetComponent<SimGauge>();
	}

	// Puts the gauge on the interface plane over the target's screen position.
	private void MoveGauge(SimGauge gauge, GameObject target)
	{
		if (Camera.main == null)
		{
			return;
		}
		Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position + Vector3.up * m_offset_height);
		screen.z = 1;
		Vector3 world = UIManager.MainCamera.ScreenToWorldPoint(screen);
		world.z = 0;
		gauge.transform.position = world;
	}

	/// <summary>
	/// Gauges of targets that are gone are put back.
	/// </summary>
	void LateUpdate()
	{
		List<GameObject> gone = null;
		foreach (KeyValuePair<GameObject, SimGauge> pair in m_gauges)
		{
			if (pair.Key == null)
			{
				if (gone == null)
				{
					gone = new List<GameObject>();
				}
				gone.Add(pair.Key);
			}
		}
		if (gone == null)
		{
			return;
		}
		foreach (GameObject key in gone)
		{
			SimGauge gauge = m_gauges[key];
			gauge.gameObject.SetActive(false);
			m_free.Add(gauge);
			m_gauges.Remove(key);
		}
	}
}
