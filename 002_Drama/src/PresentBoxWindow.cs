/*
 * Shows the player's unreceived presents and receives them all with one button. CreateAndOpen
 * builds the window and calls Load, which draws the empty list at once and then asks the server
 * for the presents. ShowList rebuilds every cell from m_presents whenever that list changes.
 * Receiving sends every listed id in one request, then clears the list, drops the mail box badge
 * and fetches fresh user data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mail (present) box: lists the presents waiting for the player and takes them all at once.
/// Taking them refreshes the player's data, so what they gave shows everywhere.
/// </summary>
public class PresentBoxWindow : ScrollListWindow
{
	const string PATH		= "Assets/Resources/Prefabs/Interfaces/Sim/present_box_list.prefab";
	const string CELL_PATH	= "Assets/Resources/Prefabs/Interfaces/Sim/present_cell.prefab";

	[SerializeField] private UIEventListener	m_receive_all_button;
	[SerializeField] private UILabel			m_receive_all_label;
	[SerializeField] private UILabel			m_empty_label;

	private List<SvPresent>	m_presents = new List<SvPresent>();
	private ConnectBase		m_connect = new ConnectBase();

	public static PresentBoxWindow CreateAndOpen()
	{
		PresentBoxWindow window = (PresentBoxWindow)CreateContentAndFullWindow(PATH, PANEL_TYPE.UI_DIALOG);
		window.SetDelegate();
		window.SetActiveFullWindow(true);
		window.Open();
		window.Load();
		return window;
	}

	private void Load()
	{
		m_receive_all_label.text = Localization.Get("PRESENT_BOX_RECEIVE_ALL");
		m_empty_label.text = Localization.Get("PRESENT_BOX_EMPTY");
		m_receive_all_button.onClick = OnClickReceiveAll;
		ShowList();

		// On failure the callback returns early, so the list keeps its first, empty state.
		m_connect.Request(GameGetUserPresentRequest.Create(), (success, response) =>
		{
			if (!success)
			{
				return;
			}
			GameGetUserPresentResponse res = (GameGetUserPresentResponse)response;
			m_presents = new List<SvPresent>(res.presents);
			// Presents with is_received equal to 1 are dropped; any other value keeps them listed.
			m_presents.RemoveAll(p => p.is_received == 1);
			ShowList();
		});
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyFullWindow();
	}

	private void ShowList()
	{
		RemoveChildAll();
		Object prefab = ResourceLoader.Load(CELL_PATH);
		foreach (SvPresent present in m_presents)
		{
			GameObject cell = Instantiate(prefab) as GameObject;
			// Only the first UILabel found in the cell gets the title.
			UILabel label = cell.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = present.title;
			}
			AddChild(cell.transform);
		}
		m_empty_label.gameObject.SetActive(m_presents.Count == 0);
		// The empty label and the receive button are never both shown: zero presents shows only
		// the label.
		m_receive_all_button.gameObject.SetActive(m_presents.Count > 0);
		ResetPostion();
	}

	private void OnClickReceiveAll(GameObject go)
	{
		if (m_presents.Count == 0)
		{
			return;
		}
		SeManager.PlaySelect();

		List<long> ids = m_presents.ConvertAll(p => p.user_present_id);
		m_connect.Request(GameReceivePresentRequest.Create(m_connect.GetUnderScoreString<long>(ids.ToArray())), (success, response) =>
		{
			// A failed request leaves the list and button as they were, so the player can press
			// again.
			if (!success)
			{
				return;
			}
			m_presents.Clear();
			ShowList();
			if (SimNewBadgeManager.Instance != null)
			{
				SimNewBadgeManager.Instance.InvalidateBadge(GmDefBadge.MAIL_BOX);
			}
			RefreshUserData();
		});
	}

	// What the presents gave is in the player's data the server now holds.
	private void RefreshUserData()
	{
		m_connect.Request(GameGetUserDataRequest.Create(), (success, response) =>
		{
			if (success)
			{
				UserDataManager.SetUserData(((GameGetUserDataResponse)response).user_data, true);
			}
		});
	}
}
