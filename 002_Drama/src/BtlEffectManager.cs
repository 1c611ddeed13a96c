using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects of the battle (and of the island scenes): one pool of BtlEffect instances per effect id,
/// loaded from BtlDef.EFFECT_PATH ("eff_NNNN.prefab"). A caller keeps the index and uniq it gets
/// from SetEffect to move or end its instance; the uniq tells a reused instance apart.
/// </summary>
public class BtlEffectManager : MonoBehaviour
{
	/// <summary>
	/// Which scene's effects GetAssetBundleLoadTargetPaths lists.
	/// </summary>
	public enum EFF_LOAD_TYPE
	{
		BATTLE,
		SIM,
	}

	// Effect ids the island scenes play (building work and completion).
	private static readonly int[] SIM_EFFECT_IDS = new int[] { 0x31, 0x70 };

	public bool m_load_end;

	private Dictionary<int, GameObject> m_prefab = new Dictionary<int, GameObject>();
	private Dictionary<int, List<BtlEffect>> m_pool = new Dictionary<int, List<BtlEffect>>();
	private int m_uniq_count;

	public static string GetEffectPath(int eff_id)
	{
		return string.Format("{0}eff_{1:D4}.prefab", BtlDef.EFFECT_PATH, eff_id);
	}

	/// <summary>
	/// Prefab paths of the effects a scene plays (the battle: every effect the effect play table
	/// names).
	/// </summary>
	public static List<string> GetAssetBundleLoadTargetPaths(EFF_LOAD_TYPE type)
	{
		List<string> list = new List<string>();
		foreach (int eff_id in GetEffectIds(type))
		{
			list.Add(GetEffectPath(eff_id));
		}
		return list;
	}

	private static List<int> GetEffectIds(EFF_LOAD_TYPE type)
	{
		List<int> ids = new List<int>();
		if (type == EFF_LOAD_TYPE.SIM)
		{
			ids.AddRange(SIM_EFFECT_IDS);
			return ids;
		}
		Dictionary<IPrimaryKey, object> datas = DataTableManager.GetDatas<EffectPlayData>();
		if (datas != null)
		{
			foreach (object obj in datas.Values)
			{
				EffectPlayData data = obj as EffectPlayData;
				if (data != null && data.eff_id != 0 && !ids.Contains(data.eff_id))
				{
					ids.Add(data.eff_id);
				}
			}
		}
		return ids;
	}

	/// <summary>
	/// Loads the prefabs of the scene's effects.
	/// </summary>
	public void Load()
	{
		m_load_end = false;
		EFF_LOAD_TYPE type = (BtlMain.GetBtlMain() != null) ? EFF_LOAD_TYPE.BATTLE : EFF_LOAD_TYPE.SIM;
		foreach (int eff_id in GetEffectIds(type))
		{
			GetPrefab(eff_id);
		}
		m_load_end = true;
	}

	private GameObject GetPrefab(int eff_id)
	{
		GameObject prefab;
		if (!m_prefab.TryGetValue(eff_id, out prefab))
		{
			prefab = ResourceLoader.Load(GetEffectPath(eff_id)) as GameObject;
			m_prefab[eff_id] = prefab;
		}
		return prefab;
	}

	/// <summary>
	/// Stops every effect.
	/// </summary>
	public void Init()
	{
		foreach (List<BtlEffect> list in m_pool.Values)
		{
			foreach (BtlEffect eff in list)
			{
				if (eff != null) { eff.Stop(); }
			}
		}
	}

	public void Exec()
	{
		foreach (List<BtlEffect> list in m_pool.Values)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null && list[i].IsPlaying) { list[i].Exec(BtlFunc.GetFrameTime(list[i].m_no_time_stop)); }
			}
		}
	}

	/// <summary>
	/// Destroys every instance.
	/// </summary>
	public void Release()
	{
		foreach (List<BtlEffect> list in m_pool.Values)
		{
			foreach (BtlEffect eff in list)
			{
				if (eff != null) { Destroy(eff.gameObject); }
			}
		}
		m_pool.Clear();
		m_prefab.Clear();
	}

	/// <summary>
	/// Plays effect eff_id at pos; out_idx and out_uniq name the instance for later calls.
	/// </summary>
	public BtlEffect SetEffect(ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, Quaternion qua, bool force_loop, bool is_play_anim = false, bool is_anim_reverse = false, bool no_time_stop = false)
	{
		List<BtlEffect> list;
		if (!m_pool.TryGetValue(eff_id, out list))
		{
			list = new List<BtlEffect>();
			m_pool[eff_id] = list;
		}
		int idx = -1;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && !list[i].IsPlaying)
			{
				idx = i;
				break;
			}
		}
		if (idx < 0)
		{
			list.Add(CreateEffect(eff_id));
			idx = list.Count - 1;
		}
		BtlEffect eff = list[idx];
		eff.Play(++m_uniq_count, pos, qua, force_loop, is_play_anim, is_anim_reverse, no_time_stop);
		out_idx = idx;
		out_uniq = eff.m_uniq;
		return eff;
	}

	/// <summary>
	/// Plays an effect turned rot_y about the up axis.
	/// </summary>
	public BtlEffect SetEffect(ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, float rot_y, bool force_loop)
	{
		return SetEffect(ref out_idx, ref out_uniq, eff_id, pos, Quaternion.Euler(0f, rot_y, 0f), force_loop);
	}

	/// <summary>
	/// Plays an effect once with no handle kept.
	/// </summary>
	public void SetEffectOneshot(int eff_id, Vector3 pos, float rot_y)
	{
		int idx = -1;
		int uniq = -1;
		SetEffect(ref idx, ref uniq, eff_id, pos, rot_y, false);
	}

	private BtlEffect CreateEffect(int eff_id)
	{
		GameObject prefab = GetPrefab(eff_id);
		GameObject obj = (prefab != null) ? SceneManager.Instantiate(prefab) as GameObject : null;
		if (obj == null)
		{
			obj = new GameObject("eff_" + eff_id);
		}
		obj.transform.parent = transform;
		BtlEffect eff = obj.GetComponent<BtlEffect>();
		if (eff == null)
		{
			eff = obj.AddComponent<BtlEffect>();
		}
		eff.Load(eff_id);
		obj.SetActive(false);
		return eff;
	}

	private BtlEffect Find(int eff_id, int idx, int uniq)
	{
		List<BtlEffect> list;
		if (idx < 0 || !m_pool.TryGetValue(eff_id, out list) || idx >= list.Count)
		{
			return null;
		}
		BtlEffect eff = list[idx];
		if (eff == null || eff.m_uniq != uniq || !eff.IsPlaying)
		{
			return null;
		}
		return eff;
	}

	/// <summary>
	/// Whether the instance has ended (or was reused by another call).
	/// </summary>
	public bool IsEndEffect(int eff_id, int idx, int uniq)
	{
		return Find(eff_id, idx, uniq) == null;
	}

	public void EndEffect(int eff_id, int idx, int uniq, float fade)
	{
		BtlEffect eff = Find(eff_id, idx, uniq);
		if (eff != null) { eff.End(fade); }
	}

	public void SetPlaySpeed(int eff_id, int idx, int uniq, float spd)
	{
		BtlEffect eff = Find(eff_id, idx, uniq);
		if (eff != null) { eff.SetSpeed(spd); }
	}

	public void SetPosRot(int eff_id, int idx, int uniq, Vector3 pos, Quaternion qua)
	{
		BtlEffect eff = Find(eff_id, idx, uniq);
		if (eff != null)
		{
			eff.transform.position = pos;
			eff.transform.rotation = qua;
		}
	}

	public void SetPos(int eff_id, int idx, int uniq, Vector3 pos)
	{
		BtlEffect eff = Find(eff_id, idx, uniq);
		if (eff != null) { eff.transform.position = pos; }
	}

	public void SetOffsetScale(int eff_id, int idx, int uniq, Vector3 scale)
	{
		BtlEffect eff = Find(eff_id, idx, uniq);
		if (eff != null) { eff.transform.localScale = scale; }
	}

	public void PlayAnimation(int eff_id, int idx, int uniq, bool is_reverse)
	{
		BtlEffect eff = Find(eff_id, idx, uniq);
		if (eff != null) { eff.PlayAnimation(is_reverse); }
	}
}
