using System;
using UnityEngine;

/// <summary>
/// The view over the quest map: the map's content (the object this sits on, holding the area
/// blocks and their hub icons) slides so the block or hub looked at sits in the middle of the
/// screen. Block i of the series lies at x = i * BLOCK_WIDTH.
/// </summary>
public class MapCamera : MonoBehaviour
{
	public const float BLOCK_WIDTH = 1280f;

	/// <summary>
	/// Raised with the block index when the view moves to another block.
	/// </summary>
	public Action<int> eventBlockChanged;

	private int m_block = -1;

	public int Block { get { return m_block; } }

	/// <summary>
	/// The origin of a block on the map content.
	/// </summary>
	public static Vector3 GetBlockOrigin(int block)
	{
		return new Vector3(block * BLOCK_WIDTH, 0f, 0f);
	}

	/// <summary>
	/// Moves the view to the block over time seconds (0: at once).
	/// </summary>
	public void SetMapBlock(int block, float time)
	{
		LookAt(GetBlockOrigin(block), time);
		SetBlock(block);
	}

	/// <summary>
	/// Moves the view so the point of the map content (of the given block) is in the middle.
	/// </summary>
	public void LookAt(int block, Vector3 local_pos, float time)
	{
		LookAt(local_pos, time);
		SetBlock(block);
	}

	private void LookAt(Vector3 local_pos, float time)
	{
		Vector3 pos = -local_pos;
		pos.z = transform.localPosition.z;
		if (time <= 0f)
		{
			TweenPosition tween = GetComponent<TweenPosition>();
			if (tween != null)
			{
				tween.enabled = false;
			}
			transform.localPosition = pos;
		}
		else
		{
			TweenPosition.Begin(gameObject, time, pos);
		}
	}

	private void SetBlock(int block)
	{
		if (m_block == block)
		{
			return;
		}
		m_block = block;
		if (eventBlockChanged != null)
		{
			eventBlockChanged(block);
		}
	}
}
