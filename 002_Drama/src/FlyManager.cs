using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of the battle's flying shots (FlyObject) and cache of their models. Weapons and characters
/// ask for shots with SetFlyObject; BtlMain runs them every frame.
/// </summary>
public class FlyManager : MonoBehaviour
{
	private const int LOAD_DEPTH_MAX = 3;

	public FlyObject[] m_fly_obj = new FlyObject[0];

	private Dictionary<string, GameObject> m_mdl_prefab = new Dictionary<string, GameObject>();

	/// <summary>
	/// Makes the pool of shots.
	/// </summary>
	public void Load()
	{
		m_fly_obj = new FlyObject[BtlDef.FLY_OBJECT_MAX];
		for (int i = 0; i < m_fly_obj.Length; ++i)
		{
			GameObject obj = new GameObject("fly_" + i);
			obj.transform.parent = transform;
			m_fly_obj[i] = obj.AddComponent<FlyObject>();
			obj.SetActive(false);
		}
	}

	/// <summary>
	/// Loads the model of a shot kind ahead of use.
	/// </summary>
	public void LoadFlyObject(int fly_id)
	{
		AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
		string path = FlyObject.GetMdlPath(fly_data);
		if (!string.IsNullOrEmpty(path))
		{
			GetModelPrefab(path);
		}
	}

	/// <summary>
	/// Loads the models of every shot an attack fires, follow-ups included.
	/// </summary>
	public void SetLoadFlyAttackID(AttackData attack_data, int pl_idx)
	{
		LoadAttack(attack_data, 0);
	}

	private void LoadAttack(AttackData attack_data, int depth)
	{
		if (attack_data == null || attack_data.fly == null || depth > LOAD_DEPTH_MAX)
		{
			return;
		}
		foreach (int fly_id in attack_data.fly)
		{
			if (fly_id == 0) { continue; }
			LoadFlyObject(fly_id);
			AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
			if (fly_data == null) { continue; }
			if (fly_data.bom_at_id != 0) { LoadAttack(DataTableManager.GetData<AttackData>(fly_data.bom_at_id), depth + 1); }
			if (fly_data.hit_at_id != 0) { LoadAttack(DataTableManager.GetData<AttackData>(fly_data.hit_at_id), depth + 1); }
		}
	}

	public GameObject GetModelPrefab(string path)
	{
		GameObject prefab;
		if (!m_mdl_prefab.TryGetValue(path, out prefab))
		{
			prefab = ResourceLoader.Load(path) as GameObject;
			m_mdl_prefab[path] = prefab;
		}
		return prefab;
	}

	public void Init()
	{
		foreach (FlyObject fly in m_fly_obj)
		{
			if (fly != null && fly.IsActive) { fly.End(); }
		}
	}

	public void Exec()
	{
		for (int i = 0; i < m_fly_obj.Length; ++i)
		{
			if (m_fly_obj[i] != null && m_fly_obj[i].IsActive)
			{
				m_fly_obj[i].Exec();
			}
		}
	}

	/// <summary>
	/// Sends a shot of kind fly_id for owner's attack; returns its pool index, -1 when the pool is
	/// full or the kind unknown.
	/// </summary>
	public int SetFlyObject(int pl_idx, BtlObject owner, int attack_id, int fly_id, Vector3 pos, float rot_y,
							bool no_time_stop = false, BtlObject tgt = null, Ship tgt_ship = null,
							Vector3 tgt_pos = default(Vector3), Vector3 offset_pos = default(Vector3), float offset_rot_y = 0f)
	{
		AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
		if (fly_data == null)
		{
			return -1;
		}
		for (int i = 0; i < m_fly_obj.Length; ++i)
		{
			if (m_fly_obj[i] != null && !m_fly_obj[i].IsActive)
			{
				m_fly_obj[i].Setup(this, pl_idx, owner, attack_id, fly_id, fly_data, pos, rot_y, no_time_stop, tgt, tgt_ship, tgt_pos, offset_pos, offset_rot_y);
				return i;
			}
		}
		BtlFunc.DEBUG_WARNING("FlyObject pool is full");
		return -1;
	}

	/// <summary>
	/// Drops the shots of owner that have not left yet (its facility sank).
	/// </summary>
	public void CancelWaitFlyObject(BtlObject owner)
	{
		foreach (FlyObject fly in m_fly_obj)
		{
			if (fly != null && fly.m_flag == FLY_FLAG.WAIT && fly.m_owner == owner)
			{
				fly.End();
			}
		}
	}
}
