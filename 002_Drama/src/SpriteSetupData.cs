using UnityEngine;

/// <summary>
/// One BtlSpriteManager pool: the prefab and how many to make (the manager expects five, one per
/// BTL_SPRITE pool).
/// </summary>
[System.Serializable]
public class SpriteSetupData
{
	public GameObject prefab;
	public int count;
}
