using UnityEngine;

/// <summary>
/// Tags a UI object with the group it was created in (UIManager.BeginGroup), so that
/// UIManager.ClearGroup can remove the group's objects together.
/// </summary>
public class UIGroup : MonoBehaviour
{
	[SerializeField]
	private string m_group = string.Empty;

	public string Group
	{
		get { return m_group; }
		set { m_group = value; }
	}

	public bool IsEqualGroup(string group)
	{
		return m_group == group;
	}
}
