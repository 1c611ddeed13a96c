using System;
using UnityEngine;

/// <summary>
/// Debug selector for the tutorials, drawn in the debug scene picker. The intro choice replaces the
/// intro progress the login brings (so the intro starts from that phase, or is skipped with End);
/// the in-game choice either forces one lesson the next time a place asks for it, or marks them
/// all done. Progress made while debugging is not sent to the server.
/// </summary>
public class DebugTutorial : SingletonBase<DebugTutorial>
{
	[Serializable]
	public class Selection
	{
		public bool do_debug = false;
		public int selected_index = 0;
	}

	//! インゲーム選択肢：0 は無し、1～42 はその番号のチュートリアル、これは全完了
	public const int INGAME_COMPLETE_INDEX = 43;

	private const string PREFS_KEY = "debug_tutorial_";

	public Selection intro = new Selection();
	public Selection ingame = new Selection();

	//! 設定を反映したログイン
	private LoginMain m_applied_login;

	private static string[] s_intro_names;
	private static string[] s_ingame_names;

	/// <summary>
	/// The in-game phase to force (its number), or 0 for none.
	/// </summary>
	public int IngameNumber
	{
		get
		{
			if (ingame.do_debug && 0 < ingame.selected_index && ingame.selected_index < INGAME_COMPLETE_INDEX)
			{
				return ingame.selected_index;
			}
			return 0;
		}
	}

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		LoadPlayerPrefs();
	}

	/// <summary>
	/// Once per login, puts the chosen progress in place of the server's, before the boot reads it.
	/// </summary>
	private void Update()
	{
		LoginMain login = LoginMain.Instance;
		if (login == null || !login.isDone || login == m_applied_login)
		{
			return;
		}
		m_applied_login = login;

		if (intro.do_debug)
		{
			login.tutorialData.intro_progress = intro.selected_index;
		}
		if (ingame.do_debug && ingame.selected_index == INGAME_COMPLETE_INDEX)
		{
			login.tutorialData.ingame_progress = TutorialManager.INGAME_COMPLETE;
		}
	}

	public void DrawGUI_BootStrap()
	{
		MakeNames();

		intro.do_debug = GUILayout.Toggle(intro.do_debug, "intro tutorial");
		if (intro.do_debug)
		{
			intro.selected_index = GUILayout.SelectionGrid(intro.selected_index, s_intro_names, 4);
		}

		ingame.do_debug = GUILayout.Toggle(ingame.do_debug, "ingame tutorial");
		if (ingame.do_debug)
		{
			ingame.selected_index = GUILayout.SelectionGrid(ingame.selected_index, s_ingame_names, 4);
		}
	}

	/// <summary>
	/// What is selected, for the start button's caption ("" when nothing is).
	/// </summary>
	public string SelectingTutorial()
	{
		MakeNames();

		string caption = string.Empty;
		if (intro.do_debug && 0 <= intro.selected_index && intro.selected_index < s_intro_names.Length)
		{
			caption += "\nintro:" + s_intro_names[intro.selected_index];
		}
		if (ingame.do_debug && 0 < ingame.selected_index && ingame.selected_index < s_ingame_names.Length)
		{
			caption += "\ningame:" + s_ingame_names[ingame.selected_index];
		}
		return caption;
	}

	public void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt(PREFS_KEY + "intro_debug", intro.do_debug ? 1 : 0);
		PlayerPrefs.SetInt(PREFS_KEY + "intro_index", intro.selected_index);
		PlayerPrefs.SetInt(PREFS_KEY + "ingame_debug", ingame.do_debug ? 1 : 0);
		PlayerPrefs.SetInt(PREFS_KEY + "ingame_index", ingame.selected_index);
		PlayerPrefs.Save();
	}

	private void LoadPlayerPrefs()
	{
		intro.do_debug = PlayerPrefs.GetInt(PREFS_KEY + "intro_debug", 0) == 1;
		intro.selected_index = PlayerPrefs.GetInt(PREFS_KEY + "intro_index", 0);
		ingame.do_debug = PlayerPrefs.GetInt(PREFS_KEY + "ingame_debug", 0) == 1;
		ingame.selected_index = PlayerPrefs.GetInt(PREFS_KEY + "ingame_index", 0);
	}

	/// <summary>
	/// Intro choices are the intro phases by number (DataTransferConfirmation .. End); in-game
	/// choices are none, the phases by number, and all done.
	/// </summary>
	private static void MakeNames()
	{
		if (s_intro_names == null)
		{
			s_intro_names = new string[(int)TutorialIntroDef.End + 1];
			for (int i = 0; i < s_intro_names.Length; ++i)
			{
				s_intro_names[i] = ((TutorialIntroDef)i).ToString();
			}
		}
		if (s_ingame_names == null)
		{
			s_ingame_names = new string[INGAME_COMPLETE_INDEX + 1];
			for (int i = 0; i < s_ingame_names.Length; ++i)
			{
				s_ingame_names[i] = Enum.IsDefined(typeof(TutorialIngameDef), i) ? ((TutorialIngameDef)i).ToString() : i.ToString();
			}
			s_ingame_names[INGAME_COMPLETE_INDEX] = "Complete";
		}
	}
}
