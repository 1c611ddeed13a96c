/*
 * Tracks which character index is being dragged and, while one is held, moves it to the ground
 * point under each drag position.
 */
using UnityEngine;

public class SimCharaUI : MonoBehaviour {

	[SerializeField]
	private SimUI m_sim_ui;

	[SerializeField]
	private SimCharaManager m_chara_manager;

	int m_hold_chara_idx;

	#region 寮墓ｸ｡縺怜・逅・
	public void Load()
	{
	}
	#endregion

	public void Init()
	{
		// -1 means nothing is held, so OnDragMove ignores drags.
		m_hold_chara_idx = -1;
	}

	public void Exec()
	{
	}

	public void SetCharaHold( int idx )
	{
		m_hold_chara_idx = idx;
	}
	
	public void OnDragMove( Vector2 pos_2d, Vector2 delta )
	{
		if ( m_hold_chara_idx != -1 )
		{
			var pos = m_sim_ui.CalcScreen2SimGroundPos( pos_2d );

			m_chara_manager.SetCharaMove( m_hold_chara_idx, pos );
		}
	}
}
