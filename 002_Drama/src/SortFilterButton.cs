using UnityEngine;

/// <summary>
/// One condition in a sort button's list: its name and its toggle.
/// </summary>
public class SortFilterButton : MonoBehaviour
{
	public UILabel	m_name		= null;
	public UIToggle	m_toggle	= null;
}
