/*
 * A hidden item-get sprite that, when Play runs on its target's death, moves above the target,
 * faces the camera, counts the drop and shows itself.
 */
using UnityEngine;

public class BtlItemGetPlayer : BtlSpriteBase
{
	public bool IsSPTreasureShip
	{
		private get;
		set;
	}

	public Transform TargetNode
	{
		private get;
		set;
	}

	public float OffsetPosY
	{
		private get;
		set;
	}

	public void Play()
	{
		base.transform.position = TargetNode.position + Vector3.up * OffsetPosY;
		CalcBillboard();
		// The matching game counter is skipped while its test flag is on, so forced test drops are
		// not counted.
		if (IsSPTreasureShip)
		{
			if (!BtlDef.TEST_FORCE_SPSHIP)
			{
				BtlMain.GetBtlMain().m_game_param.PlusSPItemCount();
			}
		}
		else if (!BtlDef.TEST_FORCE_ITEMGET)
		{
			BtlMain.GetBtlMain().m_game_param.PlusItemCount();
		}
		base.gameObject.SetActive(true);
	}
}
