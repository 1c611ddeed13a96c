/*
 * Debug start screen drawn with IMGUI: a row of debug scene buttons, a list of server names with
 * an editable free address, and a large Start button. The selected address is copied into
 * ServerDef.debug_rootURL on every GUI pass. Start restores the saved server index and free
 * address from prefs, and StartGame saves them back before changing to boot. When a DebugTutorial
 * singleton exists, a toolbar switches between this screen and its tutorial GUI, and its selection
 * is appended to the Start caption and saved as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugSceneSelectMain : MonoBehaviour
{
    /// <summary>
    /// Values before TUTORIAL index s_debug_scene_path directly. TUTORIAL is skipped by the button
    /// loop, and MAX is the loop bound.
    /// </summary>
    private enum DEBUG_SCENE_ID
    {
        TITLE,
        ACCOUNT,
        INPUT_NAME,
        CLEAR_ACCOUNT,
        CLEAR_SERVER,
        TUTORIAL,

        MAX,
    }

    public const int BTN_WIDTH = 120;
    public const int BTN_HEIGHT = 100;
    public const int BTN_SHIFT_X = 140;
    public const int BTN_SHIFT_Y = 80;

    /// <summary>
    /// Five labels, one for each enum value from TITLE to CLEAR_SERVER, shown as the button
    /// captions.
    /// </summary>
    private static string[] s_debug_scene_path = new string[]
	{
		"title",
		"account",
		"input_name",
		"clear_account",
		"clear_server",
	};

	/// <summary>
	/// These names and m_server_address_define are parallel arrays: the index chosen in the
	/// selection grid picks both a name and its address.
	/// </summary>
	private static string[] m_server_name_define = new string[]
	{
		"valletor-dev1",
		"valletor-dev-de",
		"valletor-dev-sg",
		"valletor-stg1",
		"valletor-stg-de",
		"valletor-stg-sg",
		"dev-local",
		"localhost",
		"free",
	};
	/// <summary>
	/// The local entry takes the saved root URL when there is one and falls back to a fixed address
	/// otherwise; this is evaluated once, when the class is first initialised.
	/// </summary>
	private static string[] m_server_address_define = new string[]
	{
		"https://valletor-dev1.game.example/socialsv/",
		"https://valletor-dev1.de.game.example/socialsv/",
		"https://valletor-dev1.sg.game.example/socialsv/",
		"https://valletor-stg1.game.example/socialsv/",
		"https://valletor-stg1.de.game.example/socialsv/",
		"https://valletor-stg1.sg.game.example/socialsv/",
		ServerDef.getSavedRootUrl() ?? "http://192.168.54.35:8080/socialsv/",
		"http://localhost:8080/socialsv/",
		"http://xxx.xxx.xxx.xxx/socialsv/",
	};
    /// <summary>
    /// Static field initialisers run in textual order, so the address array already exists when its
    /// length is read here; the last slot is the user-editable free address.
    /// </summary>
    private static int FREE_ADRESS_IDX = m_server_address_define.Length-1;

    private int                         m_server_index = 0;
	private Vector2						m_server_scroll_pos = Vector2.zero;

    public static bool DEBUG_DRAW_OFF = false;

    public Font                         m_font;

    int toolbar_index = 0;
    string[] toolbar_item = {"scene", "tutorial"};

    void OnGUI()
    {
        // チュートリアルSelector表示
        if (SingletonBase<DebugTutorial>.Instance != null)
        {
            GUILayout.BeginVertical();

            // The toolbar returns the selected tab index: 0 shows the scene buttons and 1 shows
            // the tutorial GUI.
            toolbar_index = GUILayout.Toolbar(toolbar_index, toolbar_item, GUILayout.Width(Screen.width), GUILayout.Height(50));
            //ツールバーの選択番号に応じて表示を切り替える
            if (toolbar_index == 0)
            {
                DrawSceneGUI();
            }
            else if (toolbar_index == 1)
            {
                SingletonBase<DebugTutorial>.Instance.DrawGUI_BootStrap();
            }

            GUILayout.EndVertical();
        }
        // チュートリアルSelector無しでそのまま表示
        else
        {
            DrawSceneGUI();
        }
    }


    private void DrawSceneGUI()
    {
        GUILayout.BeginHorizontal( GUILayout.Width( Screen.width/4*3 ) );
        for( int i=0;i<(int)DEBUG_SCENE_ID.MAX;++i )
        {
            // TUTORIAL has no scene button, which is why the path array stops at CLEAR_SERVER.
            if (i == (int)DEBUG_SCENE_ID.TUTORIAL)
                continue;

            if( GUILayout.Button( s_debug_scene_path[i] , GUILayout.MinWidth(BTN_WIDTH), GUILayout.MinHeight(BTN_HEIGHT) ) )
            {
				DEBUG_SCENE_ID id = (DEBUG_SCENE_ID)i;
				switch( id )
				{
					case DEBUG_SCENE_ID.TITLE:
						SceneManager.ChangeScene( "common_load", SceneManager.Type.Object);
						break;
					case DEBUG_SCENE_ID.ACCOUNT:
						// The account scene gets the address selected in the server list on
						// earlier GUI passes.
						NetworkContext.rootURL = ServerDef.debug_rootURL;
						SceneManager.ChangeScene( "debug_account", SceneManager.Type.Object);
						break;
					// This button has the same effect as the Start button, including saving the
					// server choice.
					case DEBUG_SCENE_ID.INPUT_NAME:
                        StartGame();
						break;
					case DEBUG_SCENE_ID.CLEAR_ACCOUNT:
						// 全部クリア
						PlayerPrefs.DeleteAll();
						PlayerPrefs.SetString("account_hash",string.Empty);
						PlayerPrefs.SetString("account_id",string.Empty);
						break;
					case DEBUG_SCENE_ID.CLEAR_SERVER:
						PlayerPrefs.DeleteKey("server_pref");
						PlayerPrefs.DeleteKey("server_url_pref");
						break;
				}
            }
            GUILayout.Space(5);

        }
        GUILayout.EndHorizontal();

		// server name
		GUILayout.BeginHorizontal();

		// Assigning a style name looks up that style in the current skin, so the font and size set
		// here apply to that named style.
		GUIStyle labelStyle = "Label";
		labelStyle.font = m_font;
		labelStyle.fontSize = 32;
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 4));

		m_server_scroll_pos = GUILayout.BeginScrollView(m_server_scroll_pos);
		GUILayout.Label( "trunk ver." + BuildTime.BUILD_VERSION, labelStyle );

		GUIStyle toggleStyle = "Toggle";
		toggleStyle.font = m_font;
		toggleStyle.fontSize = 32;
		// A single column makes the grid a vertical list, and the clicked row becomes the new
		// server index.
		m_server_index = GUILayout.SelectionGrid(m_server_index, m_server_name_define, 1, toggleStyle);
        // The free address text field is edited and stored on every pass, even when another server
        // is selected.
        m_server_address_define[FREE_ADRESS_IDX] = GUILayout.TextField(m_server_address_define[FREE_ADRESS_IDX]);
        // Assigned on every pass, so debug_rootURL always follows the current selection and any
        // edits to the free address.
        ServerDef.debug_rootURL = m_server_address_define[m_server_index];

        GUILayout.EndScrollView();

		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();

        string button_caption = "Start";
        if (SingletonBase<DebugTutorial>.Instance != null)
        {
            // The tutorial's current selection text is appended to the caption, so the button
            // shows what will be saved on start.
            button_caption += SingletonBase<DebugTutorial>.Instance.SelectingTutorial();
        }
        
		if ( GUILayout.Button( button_caption, GUILayout.MinWidth( Screen.width / 2 ), GUILayout.MinHeight( Screen.height / 2 ) ) )
		{
            StartGame();
		}
		GUILayout.FlexibleSpace();
		GUILayout.Space(Screen.width/4);

		GUILayout.EndHorizontal();

        if (GUI.Button(new Rect(Screen.width - 160, Screen.height -120, 160, 120), "Debug Performance"))
        {
            // Each click flips the static flag between on and off.
            DEBUG_DRAW_OFF = !DEBUG_DRAW_OFF;
        }

        // Shows the account id and server pref currently saved, so the effect of the clear buttons
        // can be checked.
        GUI.Label(new Rect(Screen.width/4, Screen.height - 120, Screen.height / 2, Screen.width - 170), "account_id=" + PlayerPrefs.GetString("account_id") + "\nserver_pref=" + PlayerPrefs.GetString("server_pref"));
    }

	void Start ()
	{
        // GetInt returns 0 when the key has never been saved, so the first run selects the first
        // server.
        m_server_index = PlayerPrefs.GetInt("server_index");

        // A saved index past the end of the list, for example 9 with nine entries, falls back to
        // 0.
        if (m_server_address_define.Length <= m_server_index)
        {
            m_server_index = 0;
        }
        ServerDef.debug_rootURL = m_server_address_define[m_server_index];
        // The saved free address replaces the default; the default is kept when nothing has been
        // saved.
        m_server_address_define[FREE_ADRESS_IDX] = SystemFunction.LoadString("free_adress", m_server_address_define[FREE_ADRESS_IDX]);
		Camera camera = gameObject.AddComponent<Camera>();
		camera.backgroundColor = new Color( 0.2f, 0.2f, 0.2f, 1 );
    }

    void StartGame()
    {
        if (SingletonBase<DebugTutorial>.Instance != null)
        {
            SingletonBase<DebugTutorial>.Instance.SavePlayerPrefs();
        }
        // The index and free address are saved here, so Start can restore them on the next launch.
        PlayerPrefs.SetInt("server_index", m_server_index);
        SystemFunction.SaveString("free_adress", m_server_address_define[FREE_ADRESS_IDX]);
        SceneManager.ChangeScene("boot", SceneManager.Type.Object, false, false, false, true, true, true, new KeyValuePair<string, object>[0]);
    }
}
