using UnityEngine;

/// <summary>
/// Circle shape of a skill's range on the sea (its collider is on layer 16, the skill area the
/// player can grab).
/// </summary>
public class SkillAttackRangeCircle : MonoBehaviour
{
	public void Show(Vector3 center, float radius)
	{
		gameObject.SetActive(true);
		transform.position = center;
		transform.rotation = Quaternion.identity;
		transform.localScale = new Vector3(radius * 2f, 1f, radius * 2f);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
