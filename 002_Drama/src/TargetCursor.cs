using UnityEngine;

/// <summary>
/// Pooled target cursor sprite of BtlSpriteManager (the TARGET_CURSOR pool): a sprite that stays
/// over a point, billboarded to the camera.
/// </summary>
public class TargetCursor : BtlSpriteBase
{
	public override void Exec()
	{
		base.Exec();
		if (gameObject.activeSelf && Camera.main != null)
		{
			CalcBillboard();
		}
	}
}
