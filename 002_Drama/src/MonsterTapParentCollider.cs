using UnityEngine;

/// <summary>
/// Tap collider of a dragon: the dragon's model moves on its own, so the box follows the model
/// node it sits under and is made the same way as a ship's.
/// </summary>
public class MonsterTapParentCollider : ShipTapCollider
{
	public override void CreateCollider(Vector3 center, float radius = 0.0f)
	{
		base.CreateCollider(center, radius);
		gameObject.layer = 9;
	}
}
