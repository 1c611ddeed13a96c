using UnityEngine;

/// <summary>
/// A monkey tester for the tutorial: while enabled, it taps a random point of the screen every
/// interval seconds, through the UI camera as a finger would (TestUtil.TryClick).
/// </summary>
public class TutorialMonkey : MonoBehaviour
{
	public float interval = 0.5f;

	private float m_wait;

	private void Update()
	{
		m_wait -= Time.deltaTime;
		if (m_wait > 0f)
		{
			return;
		}
		m_wait = interval;
		if (UICamera.mainCamera == null)
		{
			return;
		}
		Vector2 point = new Vector2(Random.Range(0f, Screen.width), Random.Range(0f, Screen.height));
		GameObject tapped = TestUtil.TryClick(point);
		if (tapped != null)
		{
			Debug.Log("TutorialMonkey: tapped " + tapped.name);
		}
	}
}
