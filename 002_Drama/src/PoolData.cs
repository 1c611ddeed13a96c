using UnityEngine;

/// <summary>
/// One kind of pooled object: its prefab, how many the pool may hold and how many it makes up front.
/// </summary>
[System.Serializable]
public class PoolData
{
	public GameObject prefab;
	public int max_count;
	public int prepare_count;
}
