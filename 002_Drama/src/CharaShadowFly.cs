using UnityEngine;

/// <summary>
/// Shadow of a flying character: it shrinks the higher its owner flies above the ground.
/// </summary>
public class CharaShadowFly : CharaShadow
{
	private const float FADE_HEIGHT = 40f;	// height at which the shadow is half size

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_owner == null || !m_owner.IsLive())
		{
			return;
		}
		float height = Mathf.Max(0f, m_owner.GetPosition().y - transform.position.y);
		float rate = FADE_HEIGHT / (FADE_HEIGHT + height);
		transform.localScale = Vector3.one * m_size * rate;
	}
}
