/*
 * Runs a debug viewer scene with a selectable ocean backdrop and a model slot, controlled through
 * IMGUI. Start builds the label lists, instantiates the ocean variants and initialises the camera.
 * OnGUI writes the user's picks into the selection fields, and Update compares each pick with its
 * previous value so a change is applied once. If a StaticManager exists on entry, it is hidden
 * while the viewer runs, and a Back button brings it back.
 */
using UnityEngine;

/// <summary>
/// モデルビューア.
/// </summary>
public class ModelViewerMain : MonoBehaviour
{
    // モデルRoot.
    public GameObject m_model_root;
    public int m_scroll_area_w = 100;
    public int m_scroll_area_h = 100;
    public EditCamera m_camera;

    private bool m_started;

    /// <summary>
    /// These selections are written by OnGUI; m_prev_mdl_id and m_prev_ocean hold the last applied
    /// values so that Update can detect changes.
    /// </summary>
    private int m_select_mdl_id;
    private int m_prev_mdl_id;

    private enum OceanType
    {
        None,   // ナシ.
        Day,    // 昼.
        Night,  // 夜.
        Max,
    }
    private OceanType m_select_ocean;
    private OceanType m_prev_ocean;

    /// <summary>
    /// Indexed by OceanType; the None slot is never filled and stays null.
    /// </summary>
    private GameObject[] m_ocean;

    private string[] m_ocean_list;
    private string[] m_model_list;

    private Vector2 m_ocean_scroll_pos;
    private Vector2 m_modle_scroll_pos;

    private bool m_show_list;
    private bool m_from_title = false;

    private void Awake()
    {
        // Hiding the running StaticManager marks the viewer as opened from elsewhere, which turns
        // on the Back button that reactivates it.
        if(StaticManager.Instance != null){
            StaticManager.Instance.gameObject.SetActive(false);
            m_from_title = true;
        }
    }
    private void Start()
    {
        // CreateOcean must run before ChanageOcean, which indexes m_ocean; m_started is set last,
        // so Update and OnGUI do nothing until everything exists.
        Init();

        CreateDispList();

        CreateOcean();

        ChanageOcean();

        SetupCamera();

        m_started = true;
    }

    private void Update()
    {
        if (!m_started) return;

        m_camera.Exec(false);
        
        //海切り替え.
        if (m_prev_ocean != m_select_ocean)
        {
            ChanageOcean();
        }

        // モデル切り替え.
        if (m_prev_mdl_id != m_select_mdl_id)
        {
            Clear();
            CreateModel();
        }
    }

    /// <summary>
    /// GUI表示.
    /// </summary>
    private void OnGUI()
    {
        if (!m_started) return;

        // 描画始点.
        int ofs_x = 10;
        int ofs_y = 10;

        int item_w = 60;
        int item_h = 30;

        int ofs_pos_x = 0;
        int ofs_pos_y = 30;

        int grid_ofs_x = 70;
        int grid_ofs_y = 20;

        //OCEAN
        GUI.color = Color.yellow;
        GUI.Label(new Rect(ofs_x, ofs_y, item_w, item_h), "OCEAN : ");
        GUI.color = Color.white;
        GUILayout.BeginArea(new Rect(ofs_x + grid_ofs_x, ofs_y ,item_w * m_ocean_list.Length, item_h));
        // The grid index maps directly to OceanType because m_ocean_list holds the enum names in
        // order: 0 None, 1 Day, 2 Night.
        m_select_ocean = (OceanType)GUILayout.SelectionGrid((int)m_select_ocean, m_ocean_list, m_ocean_list.Length, "Toggle");
        GUILayout.EndArea();

        ofs_x += ofs_pos_x;
        ofs_y += ofs_pos_y;


        if (m_show_list)
        {

            int label_w = 120;
            int label_h = item_h * 2;

            //MODEL_LIST
            GUI.color = Color.yellow;
            GUI.Label(new Rect(ofs_x, ofs_y, label_w, label_h), "MDL_LIST");
            GUI.color = Color.white;
            // The area height reserves 60 pixels per model entry (item_h 30 × 2); the visible part
            // is clipped to m_scroll_area_w by m_scroll_area_h.
            GUILayout.BeginArea(new Rect(ofs_x, ofs_y + grid_ofs_y, m_scroll_area_w, item_h * 2 * m_model_list.Length));
            m_modle_scroll_pos = GUILayout.BeginScrollView(m_modle_scroll_pos, false, false, GUILayout.Width(m_scroll_area_w), GUILayout.Height(m_scroll_area_h));
            m_select_mdl_id = GUILayout.SelectionGrid(m_select_mdl_id, m_model_list, 1, "Toggle");
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        // ボタン表示.
        if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 100, item_w * 2, item_h * 2), "Clear"))
        {
            Clear();
        }

        if(m_from_title)
        {
            if (GUI.Button(new Rect(Screen.width - 150, 50, item_w * 2, item_h * 2), "Back"))
            {
                StaticManager.Instance.gameObject.SetActive(true);
                // Destroying this component triggers OnDestroy, which removes the model root and
                // the viewer's own GameObject.
                Destroy(this);
            }
        }

        // リストの表示.
        m_show_list = GUI.Toggle(new Rect(10, Screen.height - 50 , 200, 50), m_show_list, "SHOW_MDL_LIST");
    }

    private void OnDestroy()
    {
        Destroy(m_model_root.gameObject);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Init()
    {
        m_started = false;

        m_select_mdl_id = 0;
        m_select_ocean = OceanType.Day;
        
        // Setting the previous values equal to the selections keeps Update from treating the
        // initial selection as a change.
        m_prev_mdl_id = m_select_mdl_id;
        m_prev_ocean = m_select_ocean;

        m_show_list = false;
    }

    /// <summary>
    /// クリア.
    /// </summary>
    private void Clear()
    {
        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach (Transform mdl in m_model_root.transform)
        {
            if (mdl == null) continue;

            Destroy(mdl.gameObject);
        }
    }

    /// <summary>
    /// モデル製作.
    /// </summary>
    private void CreateModel()
    {
        if (m_select_mdl_id == 0) return;

		string path = string.Empty;

        GameObject obj = ResourceLoader.Load(path) as GameObject;
        if (obj != null)
        {
            GameObject model = Instantiate(obj) as GameObject;
            if (model != null)
            {
                model.transform.parent = m_model_root.transform;
                model.transform.position = Vector3.zero;
            }
        }

        m_prev_mdl_id = m_select_mdl_id;
    }

    /// <summary>
    /// 表示リストの作成.
    /// </summary>
    private void CreateDispList()
    {
        // The list has a single entry, "0", which CreateModel treats as no model.
        m_model_list = new string[1];
        for (int i = 0; i < m_model_list.Length; i++)
        {
            int num = i;
            m_model_list[i] = num.ToString();
        }

        // The array is sized by Max, so the sentinel itself gets no label; each entry is the enum
        // name at that index.
        m_ocean_list = new string[ (int)OceanType.Max ];
        for (int i = 0; i < m_ocean_list.Length; i++){
            OceanType ot = (OceanType)i;
            m_ocean_list[i] = ot.ToString();
        }
    }
    
    /// <summary>
    /// 海用モデルの読み込み.
    /// </summary>
    private void CreateOcean()
    {
        // The three slots match None, Day and Night; None gets no path, so its slot is left empty.
        m_ocean = new GameObject[3];
        for (int i = 0; i < m_ocean.Length; i++)
        {
            OceanType ot = (OceanType)i;
            string path = null;
            switch (ot)
            {
                case OceanType.Day:
                    path = BtlDef.OTHER_MDL_PATH + "_other_rtsarea_ocean_01_01_.prefab";
                    break;
                case OceanType.Night:
                    path = BtlDef.OTHER_MDL_PATH + "_other_rtsarea_ocean_01_02_.prefab";
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(path))
            {
                GameObject obj = ResourceLoader.Load(path) as GameObject;
                if (obj != null)
                {
                    GameObject model = Instantiate(obj) as GameObject;
                    
                    model.transform.parent = this.transform;

                    if (model != null)
                    {
                        m_ocean[i] = model;
                    }
                }
                else
                {
                    // A failed load logs the path and a hint, and Debug.Break then pauses the
                    // editor.
                    Debug.LogError("プレハブのロードに失敗しました. " + path);
                    Debug.LogError("「AssetBundleを使用しない」で再度試してください.");
                    Debug.Break();
                }
            }
        }
    }
    
    /// <summary>
    /// カメラのセットアップ.
	/// </summary>
	private void SetupCamera()
	{
        m_camera.Init();
	}

    /// <summary>
    /// 海表示切り替え.
    /// </summary>
    private void ChanageOcean()
    {
        // 消しておく.
        foreach (GameObject ocean in m_ocean)
        {
            // Null slots, such as the one for None, are skipped.
            if (ocean)
            {
                ocean.SetActive(false);
            }
        }

        // 海モデル切り替え.
        if (m_select_ocean != OceanType.None)
        {
            // None shows no ocean; otherwise the slot for the chosen type is activated, e.g. Night
            // (2) enables m_ocean[2].
            m_ocean[(int)m_select_ocean].SetActive(true);
        }

        // Recording the applied value stops Update from calling this again until the selection
        // changes.
        m_prev_ocean = m_select_ocean;
    }
}
