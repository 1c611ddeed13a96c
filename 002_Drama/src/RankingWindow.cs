/*
 * Shows a tabbed ranking screen for the rankings whose open period contains the current time: an
 * overall top list, the rows around the local user, reward tiers, and the previous period's top
 * list. CreateAndOpen builds the window, and Load picks the rankings and wires the tabs and the
 * ranking selector. When a ranking is selected, OnRankingChange either rebuilds straight from
 * cached server data or requests it first. Replies are cached per ranking id in m_ranking_datas,
 * and Setup then rebuilds every tab. Each tab's content is built lazily the first time it is shown
 * after a Setup, guarded by one initialized flag per tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RankingWindow : MonoBehaviour
{
    // ---------------------------------------------

    public class TabType
    {
        /// <summary>
        /// Toggle indices into the tab window; Max is the count and marks the upper bound a start
        /// index must stay below.
        /// </summary>
        public const int TotalRanking = 0;
        public const int PlayerRanking = 1;
        public const int Reward = 2;
        public const int PrevRanking = 3;
        public const int Max = 4;
    }

    [SerializeField]
    private Transform m_player_node_total_ranking;

    [SerializeField]
    private Transform m_player_node_prev_rankking;

    // ---------------------------------------------
    // private var

    // ランキング画面
    private RankingTabListWindow m_window = null;

    // ---------------------------------------------
    // プレハブ区間

    [SerializeField]
    private UIDynamicContent m_total_ranking_list = null;

    [SerializeField]
    private UIDynamicContent m_player_ranking_list = null;

    [SerializeField]
    private UIDynamicContent m_prev_ranking_list = null;

    [SerializeField]
    private RankingSortButton m_sort_button;

    private GameObject m_reward_cell_prefab = null;

    private RankingRewardInfo m_reward_info = null;

    private RankingCell m_player_cell_total_ranking = null;
    private RankingCell m_player_cell_prev_ranking = null;

    // ---------------------------------------------
    // local var

    private bool m_total_rank_initialized = false;
    private bool m_player_rank_initialized = false;
    private bool m_reward_initialized = false;
    private bool m_prev_rank_initialized = false;

    private List<SvRankingData> m_select_ranking_list = null;

    //解放されているランキングのRankingDataを保存（イベントランキングが解放状態と未解放状態になる可能性があります）
    private Dictionary<int, GameGetUserRankingResponse> m_ranking_datas = null;

    /// <summary>
    /// These accessors read the cached reply for SelectRankingID, so they are only valid once
    /// HasRankingData(SelectRankingID) is true; otherwise the dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private long m_end_time { get { return m_ranking_datas[SelectRankingID].end_time; } }
    private long m_start_reward_time { get { return m_ranking_datas[SelectRankingID].start_reward_time; } }
    private long m_end_reward_time { get { return m_ranking_datas[SelectRankingID].end_reward_time; } }

    private SvRankingPlayer[] m_top_players { get { return m_ranking_datas[SelectRankingID].top_players; } }
    private SvRankingPlayer[] m_near_players { get { return m_ranking_datas[SelectRankingID].near_players; } }
    private SvRankingReward[] m_reward_list { get { return m_ranking_datas[SelectRankingID].reward_list; } }
    private SvRankingPlayer[] m_prev_players { get { return m_ranking_datas[SelectRankingID].pre_top_players; } }

    /// <summary>
    /// Index into m_select_ranking_list, not a ranking id; SelectRankingID, SelectRankingType and
    /// SelectRankingName all resolve through it.
    /// </summary>
    private int m_select_ranking_index = 0;

    /// <summary>
    /// Tab Setup opens on; Setup resets it to TotalRanking afterwards, so only the first build
    /// honours the start tab and later ranking changes open on the total tab.
    /// </summary>
    private int m_selected_toggle_index;

    // ---------------------------------------------
    // prop

    public int SelectRankingID { get { return m_select_ranking_list[m_select_ranking_index].id; } }

    public RankingCountTypeDef SelectRankingType { get { return (RankingCountTypeDef)(m_select_ranking_list[m_select_ranking_index].ct_type); } }

    public string SelectRankingName { get { return m_select_ranking_list[m_select_ranking_index].name; } }

    public int SelectTabIndex { get { return m_window.GetSelectedToggleIndex(); } }

    /// <summary>
    /// Shared connector for ranking requests; OnClose aborts it if a request is still in flight.
    /// </summary>
    ConnectBase m_Connector = new ConnectBase();

    /// <summary>
    /// True only when the cached near-player list contains a row whose user_id matches the local
    /// user; a null list counts as not entered.
    /// </summary>
    public bool IsEntryRanking
    {
        get
        {
            if (m_near_players != null)
            {
                int index = Array.FindIndex(m_near_players, a => a.user_id == UserDataManager.UserID);
                return index >= 0;
            }

            return false;
        }
    }

    /// <summary>
    /// The local user's own row from the near list, or a synthesized placeholder with rank -1 when
    /// the user has no entry.
    /// </summary>
    private SvRankingPlayer CurrentMyRankData
    {
        get
        {
            if (IsEntryRanking)
            {
                int index = Array.FindIndex(m_near_players, a => a.user_id == UserDataManager.UserID);
                return m_near_players[index];
            }

            return GetNotEntryPlayerData();
        }
    }

    /// <summary>
    /// Uses the server's previous-period row only when it exists and belongs to the local user;
    /// otherwise it falls back to the same placeholder as CurrentMyRankData.
    /// </summary>
    private SvRankingPlayer PreMyRankData
    {
        get
        {
            var player_data = m_ranking_datas[SelectRankingID].pre_my_rank;
            if (player_data == null || player_data.user_id != UserDataManager.UserID)
            {
                player_data = GetNotEntryPlayerData();
            }
            return player_data;
        }
    }

    private bool ExistRewardRanking
    {
        get { return m_reward_list != null && m_reward_list.Length > 0; }
    }

    private bool ExistPrevRankingData
    {
        get { return m_prev_players != null && m_prev_players.Length > 0; }
    }

    // ---------------------------------------------
    // public method

    public static RankingWindow CreateAndOpen(RankingCountTypeDef start_ranking_type = RankingCountTypeDef.PVP_POINT, int start_toggle_index = TabType.TotalRanking)
    {
        // Creation order matters: the prefab is instantiated, its delegates are set, Load prepares
        // data and tabs, and only then is the window shown and opened.
        var window = (RankingTabListWindow)FullWindowBase.CreateContentAndFullWindow(
                                                                                 "Assets/Resources/Prefabs/Interfaces/Sim/ranking_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
        window.SetDelegate();

        var window_handler = window.gameObject.GetComponent<RankingWindow>();

        window_handler.Load(start_ranking_type, start_toggle_index);
        window_handler.SetActive(true);
        window_handler.Open();

        return window_handler;
    }

    public void Load(RankingCountTypeDef start_ranking_type, int start_toggle_index)
    {
        // Keeps only rankings whose start/end window contains the current time, so
        // m_select_ranking_list may be empty or shorter than the base data.
        m_select_ranking_list = GetSelectRankingList(BaseDataManager.GetBaseData().rankingList);

        //開始ランキングタイプを選択
        m_select_ranking_index = m_select_ranking_list.Select((data, index) => new { data, index }).Where(pair => pair.data.ct_type == (int)start_ranking_type).Select(pair => pair.index).FirstOrDefault();

        // ウィンドウが開かれたことを保存する
        if (start_toggle_index < TabType.Max)
        {
            // An out-of-range start tab leaves the stored tab at its previous value, which is
            // TotalRanking on a fresh component.
            m_selected_toggle_index = start_toggle_index;
        }

        // ウィンドウ初期化
        m_window = GetComponent<RankingTabListWindow>();
        m_window.OpenedDelegate += this.OnOpen;
        m_window.ClosedDelegate += this.OnClose;
        m_window.SelectToggle(start_toggle_index);
        m_window.SetToggleText(TabType.TotalRanking, Localization.Get("RANKING_TAB_TOTAL_RANKING"));
        m_window.SetToggleText(TabType.PlayerRanking, Localization.Get("RANKING_TAB_PLAYER_RANKING"));
        m_window.SetToggleText(TabType.Reward, Localization.Get("RANKING_TAB_RANKING_REWARD"));
        m_window.SetToggleText(TabType.PrevRanking, Localization.Get("RANKING_TAB_RANKING_PREV"));
        m_window.SetToggleChangeEvent(TabType.TotalRanking, OnClickTotalRanking);
        m_window.SetToggleChangeEvent(TabType.PlayerRanking, OnClickNearPlayerRanking);
        m_window.SetToggleChangeEvent(TabType.Reward, OnClickReward);
        m_window.SetToggleChangeEvent(TabType.TotalRanking, OnClickTotalRanking);
        m_window.SetToggleChangeEvent(TabType.PrevRanking, OnClickPrevRanking);
        m_window.HideCenterLabel();

        // The reward tab's root holds the labels for end time, own rank and reward period that
        // CreateRewardInfoCell fills.
        m_reward_info = m_window.m_root_list[TabType.Reward].GetComponent<RankingRewardInfo>();

        // Cache starts empty, with capacity sized to the number of open rankings; entries are
        // added only from successful server replies.
        m_ranking_datas = new Dictionary<int, GameGetUserRankingResponse>(m_select_ranking_list.Count);

        // The selector asks CanRankingChange before switching, and OpenEndRankingDialog is
        // registered as its error handler; OnRankingChange receives the chosen index into the same
        // name list built here.
        m_sort_button.CanSortChange = CanRankingChange;
        m_sort_button.SortChangeError = OpenEndRankingDialog;
        var list = m_select_ranking_list.Select(data => data.name).ToArray();
        m_sort_button.CreateSortList(OnRankingChange, list, m_select_ranking_index);
    }

    public void SetActive(bool is_active)
    {
        m_window.m_full_window.gameObject.SetActive(is_active);
    }

    public void Open()
    {
        SetActive(true);
        m_window.Open();
    }

    // ---------------------------------------------
    // private method

    private void OnOpen()
    {
    }

    /// <summary>
    /// Aborts a pending ranking request before the window object is destroyed, then closes the
    /// selector and destroys the full window.
    /// </summary>
    private void OnClose()
    {
        if (m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }

        m_sort_button.Close();
        UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
    }

    /// <summary>
    /// Each tab handler reacts only to the toggle becoming selected; the Create*Cell methods skip
    /// rebuilding when their tab is already initialized since the last Setup.
    /// </summary>
    private void OnClickTotalRanking(bool is_selected)
    {
        if (is_selected)
        {
            m_window.HideCenterLabel();
            m_window.ChangeScrollList(TabType.TotalRanking);
            CreateTotalRankingCell();
        }
    }

    private void OnClickNearPlayerRanking(bool is_selected)
    {
        if (is_selected)
        {
            m_window.HideCenterLabel();
            m_window.ChangeScrollList(TabType.PlayerRanking);
            CreatePlayerRankingCell();
        }
    }

    private void OnClickReward(bool is_selected)
    {
        if (is_selected)
        {
            m_window.HideCenterLabel();
            m_window.ChangeScrollList(TabType.Reward);
            CreateRewardInfoCell();
        }
    }

    void OnClickPrevRanking(bool is_selected)
    {
        if (is_selected)
        {
            m_window.HideCenterLabel();
            m_window.ChangeScrollList(TabType.PrevRanking);
            CreatePrevRankingCell();
        }
    }

    /// <summary>
    /// Filters by the current time at call time, so a ranking that opens or ends while the window
    /// is up is not re-evaluated here.
    /// </summary>
    private List<SvRankingData> GetSelectRankingList(SvRankingData[] rank_datas)
    {
        var list = new List<SvRankingData>();
        foreach (var data in rank_datas)
        {
            if (IsOpenedRanking(data.start, data.end))
            {
                list.Add(data);
            }
        }
        return list;
    }

    /// <summary>
    /// Half-open interval: a ranking counts as open from its start instant up to, but not
    /// including, its end instant.
    /// </summary>
    private bool IsOpenedRanking(long start, long end)
    {
        var start_date = TimeUtil.GetDateTime(start);
        var end_date = TimeUtil.GetDateTime(end);

        var res = (start_date <= TimeUtil.Now && TimeUtil.Now < end_date);

        return res;
    }

    // 取得したデータから表示
    private void Setup()
    {
        // Clearing the flags and emptying the three scroll lists forces each tab to rebuild from
        // the newly selected ranking's data; RemoveChildAll clears reward cells added by the
        // reward tab.
        m_player_rank_initialized = false;
        m_total_rank_initialized = false;
        m_reward_initialized = false;
        m_prev_rank_initialized = false;
        m_total_ranking_list.Initialize(0, null);
        m_player_ranking_list.Initialize(0, null);
        m_prev_ranking_list.Initialize(0, null);

        m_window.RemoveChildAll();
        m_window.HideCenterLabel();
        m_window.SelectToggle(m_selected_toggle_index);
        // Tabs without data are disabled: the near list needs the user to be entered, the reward
        // tab needs at least one tier, and the previous tab needs at least one previous player.
        m_window.SetToggleEnable(TabType.PlayerRanking, IsEntryRanking);
        m_window.SetToggleEnable(TabType.Reward, ExistRewardRanking);
        m_window.SetToggleEnable(TabType.PrevRanking, ExistPrevRankingData);
        m_window.ChangeScrollList(m_selected_toggle_index);
        switch (m_selected_toggle_index)
        {
            // Any unknown tab index falls through to the total ranking.
            default:
            case TabType.TotalRanking:
                CreateTotalRankingCell();
                break;
            case TabType.PlayerRanking:
                CreatePlayerRankingCell();
                break;
            case TabType.Reward:
                CreateRewardInfoCell();
                break;
            case TabType.PrevRanking:
                CreatePrevRankingCell();
                break;
        }
        m_selected_toggle_index = TabType.TotalRanking;
    }

    private void CreateTotalRankingCell()
    {
        // Nothing is built until the selected ranking's data has arrived; the reply callback calls
        // Setup, which then builds the tab.
        if (HasRankingData(SelectRankingID))
        {
            if (m_top_players.Length > 0)
            {
                if (m_total_rank_initialized == false)
                {
                    m_window.ResetPostion();
                    // The list is sized to the top-player count, and the two callbacks bind the
                    // row at an index and dispose a cell. The pinned own-rank cell is created or
                    // rebound alongside it.
                    m_total_ranking_list.Initialize(m_top_players.Length, TotalRankingScrollInEvent, TotalRankingScrollOutEvent);
                    CreatePlayerCell(ref m_player_cell_total_ranking, CurrentMyRankData, m_player_node_total_ranking);
                    m_total_rank_initialized = true;
                }
            }
            else
            {
                // With an empty top list, the pinned own-rank cell is hidden and a message chosen
                // by ranking type is shown in its place.
                if (m_player_cell_total_ranking)
                {
                    m_player_cell_total_ranking.gameObject.SetActive(false);
                }
                m_window.SetCenterLabelText(GetNotEntryRankingText());
            }
        }
    }

    private void CreatePlayerCell(ref RankingCell player_cell, SvRankingPlayer my_player, Transform parent_node)
    {
        if (player_cell == null)
        {
            // The pinned cell is made once from the total list's row prefab, parented under the
            // given node with its local transform reset; later calls reuse and rebind it.
            var obj = SceneManager.Instantiate(m_total_ranking_list.prefab) as GameObject;
            player_cell = obj.GetComponent<RankingCell>();

            Transform cell = obj.transform;
            cell.parent = parent_node;
            cell.localPosition = Vector3.zero;
            cell.localRotation = Quaternion.identity;
            cell.localScale = Vector3.one;
        }

        player_cell.SetWindowForPlayer(this, my_player);
        // One above the full window's background depth so the pinned cell draws over it.
        player_cell.SetDepth(m_window.m_full_window.m_bg.depth + 1);
        player_cell.gameObject.SetActive(true);
    }

    private void TotalRankingScrollInEvent(int index, Transform go)
    {
        var item = go.GetComponent<RankingCell>();
        item.SetWindow(this, m_top_players[index], false);
    }

    private void TotalRankingScrollOutEvent(int index, Transform go)
    {
        var item = go.GetComponent<RankingCell>();
        item.Dispose();
    }

    private void CreatePlayerRankingCell()
    {
        if (HasRankingData(SelectRankingID))
        {
            if (m_near_players.Length > 0)
            {
                if (m_player_rank_initialized == false)
                {
                    // The local user's position in the near list is handed to Initialize as its
                    // extra argument; FindIndex gives -1 if the user is absent.
                    var obj_index = Array.FindIndex(m_near_players, a => a.user_id == UserDataManager.UserID);

                    m_window.ResetPostion();
                    m_player_ranking_list.Initialize(m_near_players.Length, PlayerRankingScrollInEvent, PlayerRankingScrollOutEvent, obj_index);
                    m_player_rank_initialized = true;
                }
            }
            else
            {
                m_window.SetCenterLabelText(GetNotEntryRankingText());
            }
        }
    }

    private void PlayerRankingScrollInEvent(int index, Transform go)
    {
        var item = go.GetComponent<RankingCell>();
        item.SetWindow(this, m_near_players[index], false);
    }

    private void PlayerRankingScrollOutEvent(int index, Transform go)
    {
        var item = go.GetComponent<RankingCell>();
        item.Dispose();
    }

    private void CreateRewardInfoCell()
    {
        if (HasRankingData(SelectRankingID))
        {
            // Reward labels and cells are built once per Setup. Dates use the pattern
            // year/month/day hour:minutes, with no leading zeros on month, day or hour.
            if (m_reward_initialized == false)
            {
                m_reward_info.m_end_time.text = TimeUtil.GetDateTime(m_end_time).ToString("yyyy/M/d H:mm") + Localization.Get("RANKING_INFO_END_TIME");

                if (IsEntryRanking)
                {
                    // The local user is known to be in the near list here, so Array.Find finds
                    // the record.
                    int rank = Array.Find(m_near_players, a => a.user_id == UserDataManager.UserID).rank;
                    m_reward_info.m_rank.text = string.Format(Localization.Get("RANKING_INFO_RANK"), rank);
                }
                else { m_reward_info.m_rank.text = Localization.Get("RANKING_INFO_RANK_NO_SUBMIT"); }

                m_reward_info.m_reward_duraration.text = TimeUtil.GetDateTime(m_start_reward_time).ToString("yyyy/M/d H:mm")
                    + "～" + TimeUtil.GetDateTime(m_end_reward_time).ToString("yyyy/M/d H:mm");

                if (m_reward_list.Length > 0)
                {
                    // The reward cell prefab is loaded on first use and kept for later rebuilds.
                    if (m_reward_cell_prefab == null)
                    {
                        m_reward_cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/ranking_reward_cell.prefab") as GameObject;
                    }

                    // One cell per reward tier, each showing its start rank, end rank and items;
                    // repositioning runs once after all cells are added.
                    foreach (var reward in m_reward_list)
                    {
                        GameObject obj = SceneManager.Instantiate(m_reward_cell_prefab) as GameObject;
                        m_window.AddChild(obj.transform);

                        RankingRewardCell cell = obj.GetComponent<RankingRewardCell>();
                        cell.SetupCell(reward.start_rank, reward.end_rank, reward.items);
                    }

                    m_window.ResetPostion();
                    m_window.SetRepositionNow();
                }
                m_reward_initialized = true;
            }
        }
    }

    private void CreatePrevRankingCell()
    {
        if (HasRankingData(SelectRankingID))
        {
            if (m_prev_players.Length > 0)
            {
                if (!m_prev_rank_initialized)
                {
                    m_window.ResetPostion();
                    // The previous-period list is passed 0 as its extra argument, and its pinned
                    // cell uses PreMyRankData.
                    m_prev_ranking_list.Initialize(m_prev_players.Length, PrevRankingScrollInEvent, PrevRankingScrollOutEvent, 0);
                    CreatePlayerCell(ref m_player_cell_prev_ranking, PreMyRankData, m_player_node_prev_rankking);
                    m_prev_rank_initialized = true;
                }
            }
            else if (m_player_cell_prev_ranking)
            {
                m_player_cell_prev_ranking.gameObject.SetActive(false);
            }
        }
    }

    private void PrevRankingScrollInEvent(int index, Transform go)
    {
        var item = go.GetComponent<RankingCell>();
        item.SetWindow(this, m_prev_players[index], false);
    }

    private void PrevRankingScrollOutEvent(int index, Transform go)
    {
        var item = go.GetComponent<RankingCell>();
        item.Dispose();
    }

    private void GetRankingData(int ranking_id)
    {
        m_Connector.Request(GameGetUserRankingRequest.Create(0, ranking_id),
            (bool success, ServerWebResponse response) =>
            {
                // Unity's overloaded equality reports a destroyed component as null, so a reply
                // that arrives after the window is gone does nothing.
                if (this == null)
                {
                    return;
                }

                // A failed request adds nothing to the cache and does not rebuild, so the previous
                // display stays as it was.
                if (success)
                {
                    var ranking_data = response as GameGetUserRankingResponse;
                    if (ranking_data.pre_top_players != null)
                    {
                        // Previous-period players are stored in ascending rank order, since the
                        // prev tab binds rows by array index.
                        ranking_data.pre_top_players = ranking_data.pre_top_players.OrderBy(player => player.rank).ToArray();
                    }

                    // Dictionary.Add throws if the id is already present.
                    m_ranking_datas.Add(ranking_id, ranking_data);

                    Setup();
                }
            });
    }

    private bool HasRankingData(int ranking_id)
    {
        return m_ranking_datas.ContainsKey(ranking_id);
    }

    /// <summary>
    /// Switching is allowed to any ranking already cached, even if it has since ended; an uncached
    /// one must still be open at this moment.
    /// </summary>
    private bool CanRankingChange(int select_ranking_index)
    {
        var ranking_data = m_select_ranking_list[select_ranking_index];

        if (HasRankingData(ranking_data.id))
        {
            return true;
        }
        return IsOpenedRanking(ranking_data.start, ranking_data.end);
    }

    /// <summary>
    /// Cached data rebuilds at once; otherwise Setup runs later from the request callback.
    /// </summary>
    private void OnRankingChange(int select_ranking_index)
    {
        m_select_ranking_index = select_ranking_index;

        if (HasRankingData(SelectRankingID))
        {
            Setup();
        }
        else
        {
            GetRankingData(SelectRankingID);
        }
    }

    string GetNotEntryRankingText()
    {
        switch (SelectRankingType)
        {
            case RankingCountTypeDef.PVP_POINT:
                return Localization.Get("RANKING_NO_RANK_MSG_PVP");
            case RankingCountTypeDef.GOLD:
                return Localization.Get("RANKING_NO_RANK_MSG_GOLD");
            case RankingCountTypeDef.FOOD:
                return Localization.Get("RANKING_NO_RANK_MSG_FOOD");
            case RankingCountTypeDef.EXP:
                return Localization.Get("RANKING_NO_RANK_MSG_EXP");
            case RankingCountTypeDef.WANTED_POSTER:
                return Localization.Get("RANKING_NO_RANK_MSG_WANTED_POSTER");
            // Ranking types without a dedicated message yield an empty label text.
            default:
                return String.Empty;
        }
    }

    private SvRankingPlayer GetNotEntryPlayerData()
    {
        SvUserHeroData leader = null;

        foreach (var hero in UserDataManager.Heroes.Values)
        {
            if (hero.is_leader == 1)
            {
                leader = hero;
                break;
            }
        }

        var player_data = new SvRankingPlayer();
        player_data.user_id = UserDataManager.UserID;
        player_data.name = UserDataManager.Param.name;
        player_data.level = UserDataManager.Param.level;
        player_data.last_attack_time = -1;
        player_data.time = -1;
        player_data.rank = -1;
        player_data.hero_id = leader.hero_id;
        player_data.hero_level = leader.level;
        player_data.hero_rarity = leader.rarity;
        player_data.hero_awakening = leader.awakening_type;

        return player_data;
    }

    private void OpenEndRankingDialog()
    {
        var dialog_data = new UIDialogData(
            Localization.Get("RANKING_DISP_END_DIALOG_TITLE"),
            Localization.Get("RANKING_DISP_END_DIALOG_CONTEXT"),
            DialogBase.Type.Confirm,
            Localization.Get("DIALOG_BUTTON_OK"),
            null);
        DialogMessage.Open(dialog_data);
    }
}
