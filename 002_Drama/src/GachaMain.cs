using System.Collections;
using UnityEngine;

/// <summary>
/// Scene object of the gacha scene (the pub): builds the gacha screen and its top bar, then asks
/// the server for the lineup and hands it to the screen.
/// </summary>
public class GachaMain : SceneObject
{
	/// <summary>
	/// Lineup explanation from the server, shown in the lineup preview.
	/// </summary>
	public static string s_lineup_message = string.Empty;

	/// <summary>
	/// The gacha screen, set in Start.
	/// </summary>
	[System.NonSerialized] public GachaUI m_ui_main;

	private FullWindow m_bar_top;
	private ConnectBase m_connect;
	private bool m_load_finished = false;

	private IEnumerator Start()
	{
		// The screen reads the data tables.
		while (DataTableManager.IsLoading())
		{
			yield return null;
		}

		UIManager.BeginGroup("gacha");

		GameObject obj = UIManager.Create(CUIPrefabName.GACHAUIROOT, null, null);
		m_ui_main = obj.GetComponentInChildren<GachaUI>();

		GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", null, "bar_top");
		m_bar_top = go.GetComponent<FullWindow>();
		m_bar_top.BgVisible = false;
		m_bar_top.CloseButtonDelegate = OnClicked_BackScene;

		UIManager.EndGroup();

		StaticManager.Push(base.gameObject);

		bool done = false;
		m_connect = new ConnectBase();
		m_connect.Request(GameGachaRequest.Create(), (bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					GameGachaResponse res = (GameGachaResponse)response;
					s_lineup_message = res.lineup_explanation ?? string.Empty;
					// Gems and tickets as the server counts them.
					UserDataManager.Cp.cp_total = res.cp_num;
					SvItemData ticket = UserDataManager.GetItemData(GachaUtil.ITEM_GACHA_TICKET);
					if (ticket != null)
					{
						ticket.num = res.ticket_num;
					}
					m_ui_main.SetPacks(res.packs);
				}
				done = true;
			}, true);
		while (!done)
		{
			yield return null;
		}

		m_load_finished = true;
	}

	public override bool IsSceneLoadCompleted()
	{
		return m_load_finished;
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();

		StaticManager.Pop(base.gameObject);
	}

	public override void OnRebootTransition()
	{
		SimGround.EnableDestoryWhenChangeScene();

		base.OnRebootTransition();
	}

	private void OnClicked_BackScene(GameObject btn)
	{
		// Not while a draw or its result is on.
		if (m_ui_main != null && m_ui_main.Executor.IsExecuting)
		{
			return;
		}
		SceneManager.BackScene(true, false);
	}

	private void SendMessageBack()
	{
		// During the tutorial, back asks to quit the app instead of leaving the scene.
		if (TutorialManager.IsTutorial)
		{
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			OnClicked_BackScene(base.gameObject);
		}
	}
}
