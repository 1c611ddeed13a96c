using System;
using UnityEngine;

/// <summary>
/// Sort button of a list: shows the current condition and, when pressed, the list of conditions.
/// Picking one closes the list and reports the condition's index to the owner.
/// </summary>
public class SortButton : MonoBehaviour
{
	[SerializeField] protected UIEventListener	m_sort_button			= null;	// opens and closes the list
	[SerializeField] protected UILabel			m_sort_title			= null;	// the current condition
	[SerializeField] protected GameObject		m_list_root				= null;	// the list of conditions
	[SerializeField] protected UIGrid			m_list_grid				= null;
	[SerializeField] protected SortFilterButton	m_filter_button_prefab	= null;	// template of one condition

	protected SortFilterButton[]	m_filter_button_list	= new SortFilterButton[0];
	protected int					m_sort_count			= 0;

	private Action<int>	m_on_change	= null;
	private string[]	m_names		= new string[0];

	private void Awake()
	{
		if (m_filter_button_prefab != null)
		{
			m_filter_button_prefab.gameObject.SetActive(false);
		}
		if (m_list_root != null)
		{
			m_list_root.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the list from the condition names. With select of 0 or more that condition is taken
	/// at once and reported; with -1 the first is shown and nothing is reported.
	/// </summary>
	public void CreateSortList(Action<int> on_change, string[] names, int select = 0)
	{
		m_on_change = on_change;
		m_names = names;

		foreach (SortFilterButton old in m_filter_button_list)
		{
			if (old != null)
			{
				UnityEngine.Object.Destroy(old.gameObject);
			}
		}

		m_filter_button_list = new SortFilterButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(m_filter_button_prefab.gameObject);
			obj.SetActive(true);
			obj.transform.parent = m_list_grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			SortFilterButton button = obj.GetComponent<SortFilterButton>();
			button.m_name.text = GetFilterTypeButtonName(names[i]);
			int index = i;
			UIEventListener.Get(obj).onClick = (GameObject go) => { OnSortChangeButton(index); };
			m_filter_button_list[i] = button;
		}
		m_list_grid.repositionNow = true;

		m_sort_button.onClick = OnClickSortButton;
		m_list_root.SetActive(false);

		if (select >= 0 && select < names.Length)
		{
			ApplySort(select, true);
		}
		else
		{
			ApplySort(0, false);
		}
	}

	/// <summary>
	/// Closes the list of conditions.
	/// </summary>
	public void Close()
	{
		if (m_list_root != null)
		{
			m_list_root.SetActive(false);
		}
	}

	protected virtual void SetTitle(int sort_count)
	{
		string name = (sort_count < m_names.Length) ? GetFilterTypeButtonName(m_names[sort_count]) : string.Empty;
		m_sort_title.text = name;
	}

	/// <summary>
	/// Text of a condition: the localized "SORT_" + name.
	/// </summary>
	protected virtual string GetFilterTypeButtonName(string value)
	{
		return Localization.Get("SORT_" + value);
	}

	protected virtual void OnSortChangeButton(int sort_count)
	{
		SeManager.PlaySelect();
		Close();
		ApplySort(sort_count, true);
	}

	private void ApplySort(int sort_count, bool report)
	{
		m_sort_count = sort_count;
		for (int i = 0; i < m_filter_button_list.Length; i++)
		{
			if (m_filter_button_list[i].m_toggle != null)
			{
				m_filter_button_list[i].m_toggle.value = (i == sort_count);
			}
		}
		SetTitle(sort_count);
		if (report && m_on_change != null)
		{
			m_on_change(sort_count);
		}
	}

	private void OnClickSortButton(GameObject go)
	{
		SeManager.PlaySelect();
		m_list_root.SetActive(!m_list_root.activeSelf);
	}
}
