using UnityEngine;

/// <summary>
/// Base of the objects on the island that take taps (ships, landmarks, walking units). The tap is
/// found by the island UI, which hands it to OnTapEvent; an icon over the object hands its own tap
/// to OnIconTapEvent.
/// </summary>
public class SimTapObject : MonoBehaviour
{
	public TAP_OBJ_TYPE	m_obj_type;
	public int			m_index;

	public void Load(TAP_OBJ_TYPE type, int index)
	{
		m_obj_type = type;
		m_index = index;
	}

	// The object was tapped.
	public virtual void OnTapEvent()
	{
	}

	// The icon over the object was tapped.
	public virtual void OnIconTapEvent()
	{
	}

	// Another object was tapped: drop this one's selection.
	public virtual void Cancel()
	{
	}

	// Whether the object may stay where it is.
	public virtual bool IsSetOK()
	{
		return true;
	}
}
