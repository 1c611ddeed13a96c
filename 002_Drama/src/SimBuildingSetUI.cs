/*
 * Drives the popup of buttons shown over a selected landmark building. Load wires the buttons to
 * their handlers. SetActiveButtonObj with a building reads the base, table and user data for the
 * given IDs, picks the normal or upgrading button set, hides that landmark's name tag and icon,
 * and moves the popup onto the building. With a null building it hides the popup and restores the
 * tag and icon. Each button handler hides the popup first and then acts on the building still held
 * in m_selected_sim_building.
 */
using System;
using UnityEngine;
using Valletor.Scripts.Trackers;

public class SimBuildingSetUI : MonoBehaviour {
    //--------------
    //唯一格納物
    //--------------
    /// <summary>
    /// ボタンたちの親オブジェクト
    /// </summary>
    [SerializeField]
    GameObject m_button_obj;

    /// <summary>
    /// 通常時のボタンたち
    /// </summary>
    [SerializeField]
    GameObject m_normal_button;

    /// <summary>
    /// アップグレード時のボタンたち
    /// </summary>
    [SerializeField]
    GameObject m_upgrading_button;

    //-normal-
    [SerializeField]
    GameObject m_info_button1;

    [SerializeField]
    GameObject m_upgrade_button;

    [SerializeField]
    GameObject m_action_button;

    [SerializeField]
    UILabel m_action_button_text;

    //-upgrading-
    [SerializeField]
    GameObject m_info_button2;

    [SerializeField]
    GameObject m_cancel_button;

    [SerializeField]
    GameObject m_complete_button;

    /// <summary>
    /// 料金を表示するラベル
    /// </summary>
    [SerializeField]
    UICustomLabel m_upgrade_cost_text;

    [SerializeField]
    SetUIParam m_set_ui_param;

    [SerializeField]
    UILabel m_upgrade_info_text;

    [SerializeField]
    UILabel m_upgrade_cancel_text;

    [SerializeField]
    UILabel m_upgrade_comp_text;

    [SerializeField]
    UILabel m_info_text;

    [SerializeField]
    UILabel m_upgrade_text;

    //--------------
    //その他
    //--------------
    /// <summary>
    /// 選択しているランドマーク
    /// </summary>
    public SimBuilding m_selected_sim_building;

    /// <summary>
    /// Holds the upgrade window most recently opened by OnUpgradeButton.
    /// </summary>
    public SimLandmarkUpgradeInfoWindow m_upgrade_info_window;

    /// <summary>
    /// UIPanel
    /// </summary>
    private UIPanel m_panel;

    /// <summary>
    /// 今表示しているランドマークID
    /// </summary>
    private int m_landmark_id;

    /// <summary>
    /// 今表示しているランドマークのユーザーデータID
    /// </summary>
    private long m_landmark_user_id;

    /// <summary>
    /// 建設中モデル
    /// </summary>
    private GameObject m_landmarak_model;

    public GameObject UpgradeButton
    {
        get { return m_upgrade_button; }
    }

    public GameObject ActionButton
    {
        get { return m_action_button; }
    }

    public GameObject InfoButton1
    {
        get { return m_info_button1; }
    }

    public GameObject CompleteButton
    {
        get { return m_complete_button; }
    }

    public GameObject InfoButton2
    {
        get { return m_info_button2; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake() {

        // MoveButtonObj scales screen offsets by this panel's size. The popup starts hidden until
        // a building is selected.
        m_panel = GetComponent<UIPanel>();
        gameObject.SetActive(false);

        m_upgrade_info_text.text = Localization.Get("LANDMARK_SET_UI_INFORMAITION");
        m_info_text.text = Localization.Get("LANDMARK_SET_UI_INFORMAITION");
        m_upgrade_cancel_text.text = Localization.Get("LANDMARK_SET_UI_CANCEL");
        m_upgrade_comp_text.text = Localization.Get("LANDMARK_SET_UI_COMPLETE");
        m_upgrade_text.text = Localization.Get("LANDMARK_SET_UI_UPGRADE");
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public void Load() {

        // 登録
        UIEventListener.Get(m_info_button1).onClick += OnInfoButton;
        // Both info buttons share OnInfoButton. Handlers are added with +=, so calling Load twice
        // would run each handler twice per click.
        UIEventListener.Get(m_info_button2).onClick += OnInfoButton;
        UIEventListener.Get(m_upgrade_button).onClick += OnUpgradeButton;
        UIEventListener.Get(m_action_button).onClick += OnActionButton;
        UIEventListener.Get(m_cancel_button).onClick += OnCancelButton;
        UIEventListener.Get(m_complete_button).onClick += OnImmediateButton;
    }

    /// <summary>
    /// ボタン郡のアクティブ状態を切り替えます
    /// </summary>
    /// <param name="sim_building"></param>
    public bool SetActiveButtonObj(SimBuilding sim_building, int id, long user_id) {

        if (sim_building != null) {
            gameObject.SetActive(true);

            m_selected_sim_building = sim_building;

            m_landmark_id = id;
            m_landmark_user_id = user_id;
            // Base data and table data are keyed by landmark ID, while user data is keyed by the
            // per-user ID.
            var ld_base = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
            var ld = DataTableManager.GetData<ClLandmarkData>(m_landmark_id);
            var ld_user = UserDataManager.Landmarks[m_landmark_user_id];

            // An is_building of 0 shows the normal set. Any other value shows only the upgrading
            // set.
            if(ld_user.is_building == 0) {

                //どのボタンを表示するか
                m_normal_button.SetActive(true);
                m_upgrading_button.SetActive(false);

                var objs = new GameObject[] { null, null, null };

                // Counts the chosen buttons. objs holds them in display order, and the info button
                // is always first.
                int sam_cnt = 0;

                objs[sam_cnt++] = m_info_button1;

                // The upgrade button appears only if the landmark can level up and the user level
                // is below the number of level entries. That check also keeps level[ld_user.level]
                // in range.
                if (ld_base.can_levelup == 1 && ld_user.level < ld_base.level.Length) {

                    int upgrade_cost = ld_base.level[ld_user.level].gold;
                    string txt = "<icon=font_gold_icon_20>" + SimFunc.GetResourcesStr(upgrade_cost);

                    // The cost text is recoloured when the user's gold is below the cost, but the
                    // button stays visible either way.
                    if(upgrade_cost > UserDataManager.Param.gold) {
                        SimFunc.ColloringResourceText(ref txt);
                    }
                            
                    m_upgrade_cost_text.SetTagText(txt);

                    m_upgrade_button.SetActive(true);
                    objs[sam_cnt++] = m_upgrade_button;
                } else {
                    m_upgrade_button.SetActive(false);
                }

                if (ld_base.need_button == 1) {
                    m_action_button.SetActive(true);
                    objs[sam_cnt++] = m_action_button;
                } else {
                    m_action_button.SetActive(false);
                }

                // Row k holds the x positions for k buttons, centred on 0 and 150 apart. Row 0
                // goes unused because the info button always counts. For example, info plus action
                // gives sam_cnt 2, which puts them at x -75 and 75, both at y -80.
                float[][] butten_poses = new float[][]{
                    new float[]{},
                    new float[]{0},
                    new float[]{-75, 75},
                    new float[]{-150, 0, 150},
                };

                for (int i = 0; i < sam_cnt; i++) {
                    objs[i].transform.localPosition = new Vector3(butten_poses[sam_cnt][i], -80, 0);
                }

                m_action_button_text.text = DataTableManager.GetText(ld.button_text);
            } else {
                //どのボタンを表示するか
                m_normal_button.SetActive(false);
                m_upgrading_button.SetActive(true);
            }

            //ステータスをセット
            m_set_ui_param.SetLandmark(id, ld_user.level);

            //タイルからボタンまでのオフセットを足して
            var parent = sim_building.gameObject;

            // ExecButtonObj repeats this placement later for the stored building.
            MoveButtonObj(parent);

            // 名前タグを非表示させる
            SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, false);

            // アイコン表示
            SetActiveIcon(false);

        //landmarkが選択されていない
        } else {
            // 非アクティブ
            this.gameObject.SetActive(false);

            // 名前タグを表示させる
            SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, true);

            // This path does not clear m_landmark_id or m_selected_sim_building. So the tag shown
            // again is the previous landmark's, and the icon restored is that building's. Before
            // any selection there is no building, and the icon step is skipped.
            if(m_selected_sim_building != null) {
                // アイコン表示を戻す
                SetActiveIcon(true);
            }

        }

        // Returns true on both paths.
        return true;
    }

    /// <summary>
    /// アイコンが出現中の場合は、アイコンのアクティブを切り替えます
    /// </summary>
    /// <param name="active"></param>
    private void SetActiveIcon(bool active) {

        SimIcon icon = SimMain.GetSimMain().GetIconManager.GetIcon(m_selected_sim_building.gameObject);
        if (icon != null) {
            // A resource icon is toggled only when its mapped code (gold 1, food 2, gem 3) makes
            // SimFunc.UpdateUserResource return a positive value. Any other resource type maps to
            // 0 and is left alone. A non-resource icon is always toggled.
            if (icon.m_resource_icon_type != SIM_RESOURCE_ICON_TYPE.NONE) {

                int res = 0;
                if (icon.m_resource_icon_type == SIM_RESOURCE_ICON_TYPE.GOLD) {
                    res = 1;
                } else if (icon.m_resource_icon_type == SIM_RESOURCE_ICON_TYPE.FOOD) {
                    res = 2;
                } else if (icon.m_resource_icon_type == SIM_RESOURCE_ICON_TYPE.GEM) {
                    res = 3;
                }

                if (res > 0 && SimFunc.UpdateUserResource(res) > 0) {
                    icon.gameObject.SetActive(active);
                }
            } else {
                icon.gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// ターゲットに対して、ボタン群を再配置します
    /// </summary>
    public void ExecButtonObj() {
        if (m_selected_sim_building != null) {
            MoveButtonObj(m_selected_sim_building.gameObject);
        }
    }

    /// <summary>
    /// ビルドボタンたちを配置します。
    /// </summary>
    /// <param name="target_obj"></param>
    public void MoveButtonObj(GameObject target_obj) {
        // Converts the building's screen position into panel-local units by dividing its offset
        // from the screen centre by screen pixels per panel unit. For example, with a 1280-pixel
        // screen and a 640-wide panel, x 960 gives dx 320 / 2 = 160.
        Vector3 pos = Camera.main.WorldToScreenPoint (target_obj.transform.position);

		float dx = pos.x - Screen.width / 2f;

		float dy = pos.y - Screen.height / 2f;

		dx /= Screen.width / m_panel.width;

		dy /= Screen.height / m_panel.height;

		Vector3 fixed_pos = new Vector3 (dx, dy, 0);

        m_button_obj.transform.localPosition = fixed_pos;
    }

    /// <summary>
    /// ビルドボタンがに表示されているか
    /// </summary>
    public bool IsActive() {
        // activeSelf reflects only this object's own flag, not whether its parents are active.
        return this.gameObject.activeSelf;
    }

    /// <summary>
    /// 情報ボタンを押した時
    /// </summary>
    /// <param name="obj"></param>
    private void OnInfoButton(GameObject obj) {

        //やり直す
        SetActiveButtonObj(null, 0, 0);
        m_selected_sim_building.Cancel();

        SimLandmarkInfoWindow.Open(m_landmark_user_id, m_selected_sim_building.gameObject, delegate { });
    }

    /// <summary>
    /// アップグレードボタンを押した時
    /// </summary>
    /// <param name="obj"></param>
    private void OnUpgradeButton(GameObject obj) {

        //やり直す
        SetActiveButtonObj(null, 0, 0);
        m_selected_sim_building.Cancel();

        var base_ld = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
        var user_ld = UserDataManager.Landmarks[m_landmark_user_id];

        // When the user level is above the number of level entries, a message is shown instead of
        // the confirmation window.
        if(user_ld.level > base_ld.level.Length) {
            SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_SET_UI_CANT_UPGRADE"));
        } else {
            // Runs only on a YES reply. It spends the gold of the current level entry while
            // sending an upgrade request for this per-user landmark, and it starts the building's
            // upgrade only if the consume call reports success.
            Action<WindowResponse.Reply> action = (reply) => {

                if(reply == WindowResponse.Reply.YES) {

                    ResourceConsumeManager.Consume(ConsumeType.Gold, base_ld.level[user_ld.level].gold,
                                                   null, true, GameUpgradeUserLandmarkRequest.Create(m_landmark_user_id), (success, res)=>{

                                                       if(success) {
                                               
                                                           // Tracking reports the same gold amount that was
                                                           // consumed.
                                                           SingletonBase<ValletorTrackingController>.Instance.trackBuildingUpgrade(base_ld.level[user_ld.level].gold);
                                               
                                                           m_selected_sim_building.StartUpgrade();
                                                       }
                                                   });
                }
            };

            // The window previews the next level's model, at user level + 1.
            var lv_ld = DataTableManager.GetLevelData<ClLandmarkLevelData>(user_ld.landmark_id, user_ld.level + 1);
            var path = SimBuildingManager.CreateModelPath(lv_ld.model_name);
            m_upgrade_info_window = SimLandmarkUpgradeInfoWindow.Open(m_landmark_user_id, path, action);
        }
    }

    /// <summary>
    /// Plays the select sound, then hands the tap on to the building as if its icon had been
    /// tapped.
    /// </summary>
    private void OnActionButton(GameObject obj) {

        SeManager.PlaySelect();

        //やり直す
        m_selected_sim_building.Cancel();
        SetActiveButtonObj(null, 0, 0);

        m_selected_sim_building.OnIconTapEvent();
    }

    private void OnCancelButton(GameObject obj) {

        SeManager.PlayCancel();

        //やり直す
        m_selected_sim_building.Cancel();
        SetActiveButtonObj(null, 0, 0);

        m_selected_sim_building.CancelUpgrade();
    }

    /// <summary>
    /// This handler plays no sound here. BuildImmediate decides whether immediate completion is
    /// possible.
    /// </summary>
    private void OnImmediateButton(GameObject obj) {

        //やり直す
        m_selected_sim_building.Cancel();
        SetActiveButtonObj(null, 0, 0);

        //即時完成可能かを判定して、可能なら即時に完成させます
        m_selected_sim_building.BuildImmediate();
    }
}
