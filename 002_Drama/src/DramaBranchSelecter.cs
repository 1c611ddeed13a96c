/*
 * Shows a choice prompt with one to four option buttons and reports the clicked option through the
 * callback given to Set. One option reuses the template button itself. Two to four use a preset
 * layout node, and each child of that node receives a fresh copy of the template. OnClick reads
 * the index from the clicked button's parent name, "button_N", rather than from setup order. Any
 * other option count leaves the layout nodes in their previous state.
 */
using System;
using UnityEngine;

public class DramaBranchSelecter : MonoBehaviour
{
	[SerializeField]
	private UICustomLabel m_text;

	[SerializeField]
	private GameObject m_button_orig;

	[SerializeField]
	private Transform m_two_buttons;

	[SerializeField]
	private Transform m_three_buttons;

	[SerializeField]
	private Transform m_four_buttons;

	private Drama.SelectionCommand m_command;

	private Drama.DramaTextData m_text_data;

	private Action<Drama.SelectionSetCommand> eventSelected;

	private void Awake()
	{
		m_button_orig.SetActive(false);
	}

	private void OnDestroy()
	{
		eventSelected = null;
	}

	public void Set(Drama.SelectionCommand cmd, Drama.DramaTextData text, Action<Drama.SelectionSetCommand> selection_reciever)
	{
		m_text_data = text;
		m_command = cmd;
		eventSelected = selection_reciever;
		if (cmd.selections.Length == 1)
		{
			// OnClick still parses this button's parent name, so the template's parent must be
			// named "button_1" to select selections[0].
			InitializeButton(m_button_orig, 0);
			m_two_buttons.gameObject.SetActive(false);
			m_three_buttons.gameObject.SetActive(false);
			m_four_buttons.gameObject.SetActive(false);
		}
		else if (cmd.selections.Length == 2)
		{
			Setup(m_two_buttons);
			m_three_buttons.gameObject.SetActive(false);
			m_four_buttons.gameObject.SetActive(false);
		}
		else if (cmd.selections.Length == 3)
		{
			Setup(m_three_buttons);
			m_two_buttons.gameObject.SetActive(false);
			m_four_buttons.gameObject.SetActive(false);
		}
		else if (cmd.selections.Length == 4)
		{
			Setup(m_four_buttons);
			m_two_buttons.gameObject.SetActive(false);
			m_three_buttons.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Earlier copies in each slot are destroyed before new ones are made. Child i gets selection
	/// i, while OnClick uses the child's "button_N" name, so the child order must match the names.
	/// </summary>
	private void Setup(Transform buttons_node)
	{
		buttons_node.gameObject.SetActive(value: true);
		for (int i = 0; i < buttons_node.transform.childCount; i++)
		{
			Transform child = buttons_node.GetChild(i);
			foreach (Transform item in child)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			GameObject go = InstantiateButton(child);
			InitializeButton(go, i);
		}
	}

	private GameObject InstantiateButton(Transform parent)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(m_button_orig);
		// Local position and scale are reset after reparenting so each copy sits at its slot's
		// origin at unit scale.
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		return gameObject;
	}

	private void InitializeButton(GameObject go, int sel_idx)
	{
		go.SetActive(value: true);
		UILabel componentInChildren = go.GetComponentInChildren<UILabel>();
		UIEventListener listener = go.GetComponentInChildren<UIEventListener>();
		// Removed first so a button set up twice still fires OnClick once.
		listener.onClick -= OnClick;
		listener.onClick += OnClick;
		Drama.SelectionSetCommand selectionSetCommand = m_command.selections[sel_idx];
		componentInChildren.text = m_text_data.texts[selectionSetCommand.id_text];
		// The prompt text is set again for each button, with the same result each time.
		m_text.SetTagText(m_text_data.texts[m_command.id_text]);
	}

	private void OnClick(GameObject clicked_btn)
	{
		SeManager.PlaySelect();
		string text = (clicked_btn.transform.parent as Transform).name;
		// For example, a parent named "button_2" becomes 2 - 1 = 1, which is selections[1].
		int num = text.Replace("button_", string.Empty).ToInt() - 1;
		if (!PlayerPrefs.HasKey("Show_Skip_Button"))
		{
			PlayerPrefs.SetInt("Show_Skip_Button", 1);
		}
		// The first choice ever made stores the skip-button preference. The DramaPlayer must sit
		// on this object's grandparent.
		base.gameObject.transform.parent.parent.GetComponent<DramaPlayer>().SetSkipButtonEnabled();
		if (eventSelected != null)
		{
			eventSelected(m_command.selections[num]);
		}
	}
}
