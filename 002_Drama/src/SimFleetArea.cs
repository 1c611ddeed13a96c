/*
 * Exposes the last awoken instance and tests whether a point, moved to the area's height, lies
 * within its collider bounds.
 */
using UnityEngine;

public class SimFleetArea : MonoBehaviour
{
	[SerializeField]
	private GameObject m_area_out;

	public static SimFleetArea Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public bool InsideArea (Vector3 pos)
	{
		pos.y = m_area_out.transform.position.y;
		return m_area_out.collider.bounds.Contains (pos);
	}
	
	
}
