using UnityEngine;

/// <summary>
/// One sprite a battle object wants shown (BtlSpriteManager claims a pooled sprite for it).
/// </summary>
[System.Serializable]
public class SpriteDispStock
{
	public BTL_SPRITE sprite_id;
	public int sprite_idx;
	public SPRITE_DISP_STATE state;
	public float disp_timer;
	public Vector3 offset_pos;

	public void Init()
	{
		sprite_id = BTL_SPRITE.NONE;
		sprite_idx = -1;
		state = SPRITE_DISP_STATE.NONE;
		disp_timer = 0f;
		offset_pos = Vector3.zero;
	}
}
