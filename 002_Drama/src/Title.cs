/*
 * Runs a battle test menu that lists ship formations from either the debug or the product table.
 * The user picks a player formation and an enemy formation, and a test battle is launched from
 * them. Start waits for the table loader, the load-complete flag and the formation data, then
 * fills the lists and sets m_started, which both gates the GUI and answers IsSceneLoadCompleted.
 * StartBattle hands its BtlStartData to the battle scene through the static s_btl_start_data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Title : SceneObject
{
    public static BtlStartData s_btl_start_data = null;

    private class FortmaionTempData
    {
        public int formation_id;
        public string formation_name;

        public FortmaionTempData(int formation_id, string formation_name)
        {
            this.formation_id = formation_id;
            this.formation_name = formation_name;
        }
    }

    private const int ENEMY_PL_IDX = 1;   // 敵プレイヤーの配列Index.
    private const int BTN_HEIGHT   = 100; // ボタンの高さ.
    private const int CELL_HEIGHT  = 50;  // 表示リストの高さ.

    //配置時のオフセット
    public Vector3 m_enemy_initial_pos_offset;
    public float m_enemy_speed;

    // 主砲の小破率
    public float m_cannon_damage_rate;

    public BtlTblLoad m_tbl_loader;
    public BtlCamera m_btl_camera;
    public UIWidget m_widget;

    private bool m_started;
    private bool m_load_completed;

    private string m_account_id;
    
    private string[] toolbar_item = new string[] { "Debug", "Product" };
    /// <summary>
    /// Static, so the chosen mode (0 Debug or 1 Product) persists across reloads of this scene.
    /// </summary>
    private static int toolbar_index = 0;

    private string[] m_player_formation_name;
    private string[] m_enemy_formation_name;

    /// <summary>
    /// Static scroll positions and selected indexes keep the user's picks when the scene is entered
    /// again; the indexes point into the name arrays and the matching formation lists.
    /// </summary>
    private static Vector2 s_p_scroll_pos = Vector2.zero;
    private static Vector2 s_e_scroll_pos = Vector2.zero;

    private static int s_p_id = 0;
    private static int s_e_id = 0;

    private List<FortmaionTempData> m_player_formatin_list;
    private List<FortmaionTempData> m_enemy_formaion_list;


  
    private Dictionary<IPrimaryKey, object> m_all_formation_data;


    
    /// <summary>
    /// 開始.
    /// </summary>
    private IEnumerator Start()
    {
        m_load_completed = false;

        m_tbl_loader = BtlTblLoad.Instance;
        // Polls once per frame until the table loader finishes, then until SendCompleteWait sets
        // m_load_completed.
        while (m_tbl_loader.IsLoading)
        {
            yield return null;
        }
        
        while (!m_load_completed)
        {
            yield return null;
        }

        if (!FormationData.IsInitialized)
        {
            // Formation data is initialised once; later entries into the scene skip this wait.
            yield return StartCoroutine(FormationData.Initialize());
        }

        UICamera.mainCamera.enabled = true;

        // The lists are built before m_started is set, because OnGUI reads them as soon as the
        // flag is true.
        LoadFormationData();

        m_started = true;
    }

    /// <summary>
    /// シーン移行がロード終了できたかどうか.
    /// </summary>
    public override bool IsSceneLoadCompleted()
    {
        if (m_started)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 終了時にuimanagerの破棄.
    /// </summary>
    private void OnDestroy()
    {
        UIManager.ClearGroup("title");
    }

    /// <summary>
    /// Completeを待つ.
    /// </summary>
    private void SendCompleteWait()
    {
        m_load_completed = true;
    }

    /// <summary>
    /// 陣形のリスト取得.
    /// </summary>
    private void LoadFormationData()
    {
        // データ取得
        if(toolbar_index == 1)
            m_all_formation_data = DataTableManager.GetDatas<BtlShipFormationData>();
        else
            m_all_formation_data = DataTableManager.GetDatas<BtlShipFormationDebugData>();
        int formation_num = m_all_formation_data.Count;
        m_player_formatin_list = new List<FortmaionTempData>(formation_num);
        m_enemy_formaion_list = new List<FortmaionTempData>(formation_num);
        // A formation whose initial x and y are both 0 goes to the player list; any other initial
        // position marks an enemy formation.
        foreach (IdKey key in m_all_formation_data.Keys)
        {
            BtlShipFormationData data= ((BtlShipFormationData)m_all_formation_data[key]);
            int id = key.id;
            if (data.init_x == 0 && data.init_y == 0)
            {
                m_player_formatin_list.Add(new FortmaionTempData(id, data.code_name));
            }
            else
            {
                m_enemy_formaion_list.Add(new FortmaionTempData(id, data.code_name));
            }
        }

        //表示名設定
        m_player_formation_name = new string[m_player_formatin_list.Count];
        // The name arrays are built in the same order as the lists, so one grid index selects both
        // the label and its formation id.
        for (int i = 0; i < m_player_formation_name.Length; i++)
        {
            m_player_formation_name[i] = m_player_formatin_list[i].formation_name;
        }
        m_enemy_formation_name = new string[m_enemy_formaion_list.Count];  
        for (int i = 0; i < m_enemy_formation_name.Length; i++)
        {
            m_enemy_formation_name[i] = m_enemy_formaion_list[i].formation_name;
        }
    }

    private void StartBattle()
    {

        BtlStartData bsd = new BtlStartData();
        bsd.battle_id = BATTLE_ID.TEST;
        bsd.star_ship_idx = 0;


        // Slot 0 is the attacking player side and slot 1 the enemy; each uses the formation id of
        // the selected row.
        SetPlayerData(out bsd.player_data[0], m_player_formatin_list[s_p_id].formation_id, true); // プレイヤー.
        SetPlayerData(out bsd.player_data[1], m_enemy_formaion_list[s_e_id].formation_id, false); // 敵.


        bsd.battle_id = BATTLE_ID.TEST;
        bsd.bg_model = "_other_rtsarea_ocean_01_01_";
        bsd.bgm_name = "RTS_02";

        s_btl_start_data = bsd;

        // The static start data of GameWork and EditMain are cleared, leaving s_btl_start_data as
        // the only one set.
        GameWork.s_btl_start_data = null;
        EditMain.s_btl_start_data = null;

        SceneManager.ChangeScene("battle", SceneManager.Type.Object);
    }

    /// <summary>
    /// 戦闘用プレイヤーデータ生成.
    /// </summary>
    private void SetPlayerData(out BtlStartPlayerData bspd, int formation_id,bool is_attack)
    {
        IdKey formation_key = new IdKey(formation_id);
        BtlShipFormationData formation_data = (BtlShipFormationData)m_all_formation_data[formation_key];
        Vector3 pos = Vector3.zero;
        float dir = 0f;
        int[] ship_ids=null,ship_placements=null;
        // The start position and direction are read back through the ref arguments, together with
        // the converted ships.
        SvShipAllData[] ships = FormationData.ConvertShipAllData(ref pos, ref dir, ref ship_ids, ref ship_placements, formation_data);

        if (is_attack)
        {
            foreach (SvShipAllData ship in ships)
            {

                foreach (SvSoldierTeamObj soldier in ship.soldiers)
                {

                    // On the attacking side every hero's ai_type is set to 0; enemy ships keep the
                    // value from conversion.
                    soldier.hero.ai_type = 0;

                }
            }
        }

        bspd = new BtlStartPlayerData();
        bspd.init_pos = pos;
        bspd.init_dir = dir;
        bspd.active_ship_idx = 0;
        bspd.ship_data = new BtlStartShipData[ships.Length];
        for (int i = 0; i < ships.Length; i++)
        {
            SvShipAllData ship_all_data = ships[i];
            BtlStartShipData bssd = new BtlStartShipData();
            bssd.btl_ship_id = ship_all_data.ship_id;
            // Ships are named by index (SHIP0, SHIP1 and so on) and given a fixed speed of 15 and
            // a curve of 0.
            bssd.name = "SHIP" + i;    // 名前.
            bssd.ship_all_data = ship_all_data;
            bssd.speed = 15f;          // 再生速度.
            bssd.curve = 0f;        // カーブ率.

            bspd.ship_data[i] = bssd;
        }
    }
    
    /// <summary>
    /// GUI表示.
    /// </summary>
    private void OnGUI()
    {
        // The account id is reread from PlayerPrefs on every GUI pass.
        m_account_id = PlayerPrefs.GetString("account_id");

        GUI.Label(new Rect(0f, Screen.height - 20 , 100, 20), "ID:" + m_account_id);

        if (m_started)
        {
            GUIStyle style = GUI.skin.verticalScrollbar;
            style.fixedWidth = 35;

            GUILayout.BeginVertical("box", GUILayout.MaxWidth((float)Screen.width));

            GUILayout.FlexibleSpace();

            // 戻るボタン.
            if (GUILayout.Button("Back", GUILayout.Height(BTN_HEIGHT)))
            {
                SceneManager.ChangeScene("sim", SceneManager.Type.Object);
            }

            // バトル開始ボタン.
            if (GUILayout.Button("Battle Start", GUILayout.Height(BTN_HEIGHT)))
            {
                StartBattle();
            }

            //モード切替
            int t_index = GUILayout.Toolbar(toolbar_index, toolbar_item,
                 GUILayout.Width((float)Screen.width),
                 GUILayout.Height(BTN_HEIGHT));
            // Switching mode reloads the lists from the other table and resets both selections and
            // scroll positions, since the old indexes may lie beyond the new lists.
            if (t_index != toolbar_index)
            {
                toolbar_index = t_index;
                LoadFormationData();
                s_p_scroll_pos = Vector2.zero;
                s_e_scroll_pos = Vector2.zero;
                s_p_id = 0;
                s_e_id = 0;

            }


            GUILayout.BeginHorizontal();

            // プレイヤー陣形リスト
            DrawList("PLAEYR", ref s_p_id, ref s_p_scroll_pos, m_player_formation_name);

            // 敵陣形リスト
            DrawList("ENEMY", ref s_e_id, ref s_e_scroll_pos, m_enemy_formation_name);

            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.EndVertical();
        }
    }

    /// <summary>
    /// 陣形リスト描画.
    /// </summary>
    private void DrawList(string label_name, ref int id, ref Vector2 scroll_pos, string[] items)
    {
        GUILayout.BeginVertical();

        GUILayout.Label(label_name);

        scroll_pos = GUILayout.BeginScrollView(scroll_pos);

        // The grid gets 50 pixels per row, e.g. 6 formations make it 300 pixels tall inside the
        // scroll view.
        int select = GUILayout.SelectionGrid(id, items, 1, GUILayout.Height(items.Length * CELL_HEIGHT));
        if (id != select)
        {
            // Writes the pick back through the ref argument to the static selection.
            id = select;
        }

        GUILayout.EndScrollView();
        
        GUILayout.EndVertical();
    }
}
