/*
 * Fills one row of a ranking list from an SvRankingPlayer record. SetWindow writes the name and
 * rank and builds a hero icon under m_icon_node. It then picks one of the serialized frame layouts
 * by the window's selected ranking type and fills that layout's labels and sprites. Whether the
 * row counts as the player's own decides three things: the layout for PVP points, whether the time
 * label may show, and the highlight background. SetDepth and Dispose both act on the icon that
 * SetWindow creates, so SetWindow must run before them.
 */
using UnityEngine;
using System;

/// <summary>
/// ランキングのセル 個別用関係
/// </summary>
public class RankingCell : MonoBehaviour {
    [SerializeField] private UILabel m_name = null;
    [SerializeField] private UILabel m_rank = null;
    [SerializeField] private UILabel m_time = null;
    [SerializeField] private Transform m_icon_node = null;
    [SerializeField] private GameObject m_player_cell_frame = null;
    /// <summary>
    /// Layouts are indexed by Frame.Type value, so element 0 must be the Player layout, element 1
    /// PointOnly and element 2 WithCaption; SelectFrame shows exactly one of them.
    /// </summary>
    [SerializeField] private Frame[] m_frames = null;

    private SvRankingPlayer m_ranking_data = null;
    private HeroIcon m_icon = null;
    // 深度調整
    private bool m_set_depth_onece = false;

    /// <summary>
    /// Serializable so each layout can be assigned in the Inspector. obj is the layout root that
    /// SelectFrame toggles, and ones holds its label and icon slots, which SetFrame reads by fixed
    /// index.
    /// </summary>
    [Serializable]
    private class Frame
    {
        public enum Type
        {
            Player,
            PointOnly,
            WithCaption,
        }
        /// <summary>
        /// Either reference may be left empty, because the setters skip a missing widget; this lets
        /// a caption slot have no icon.
        /// </summary>
        [Serializable]
        public class OneObj
        {
            [SerializeField] private UILabel label = null;
            [SerializeField] private UISprite icon = null;

            public void SetLabelText(string text)
            {
                if (label) label.text = text;
            }

            public void SetIconSprite(string sprite_name)
            {
                if (icon) icon.spriteName = sprite_name;
            }
        }

        public GameObject obj;
        public OneObj[] ones;
    }

    public void Open()
    {
    }

    public void Close()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetWindow(RankingWindow window, SvRankingPlayer ranking, bool is_player = false)
    {
        m_ranking_data = ranking;
        SetName(m_ranking_data.name);
        SetRank(m_ranking_data.rank);
        // Only a hero_awakening value of 2 marks the icon as awakened; any other value shows the
        // normal form.
        SetIcon(m_ranking_data.hero_id, m_ranking_data.hero_rarity, m_ranking_data.hero_level, m_ranking_data.hero_awakening == 2);
        // A row counts as the player's own when the caller says so or when its user_id equals the
        // logged-in user's, so the player's row inside the normal list is highlighted too.
        is_player = is_player || m_ranking_data.user_id == UserDataManager.UserID;
        SetFrame(window, is_player);
        SetPlayerCellFrame(is_player);
    }

    public void SetWindowForPlayer(RankingWindow window, SvRankingPlayer ranking)
    {
        SetWindow(window, ranking, true);
    }

    public void SetDepth(int depth)
    {
        // The offset is added to the existing depths, so the flag turns repeat calls into no-ops;
        // without it each further call would add the offset again. m_icon must already exist,
        // which means SetWindow has run.
        if (!m_set_depth_onece)
        {
            foreach (UIWidget widget in transform.GetComponentsInChildren<UIWidget>())
            {
                widget.depth += depth;
            }
            m_icon.SetDepth(depth);

            m_set_depth_onece = true;
        }
    }

    public void Dispose()
    {
        if (m_icon != null)
        {
            m_icon.Dispose();
            // Nulling the reference makes a second Dispose call do nothing.
            m_icon = null;
        }
    }

    private void SetName(string name)
    {
        m_name.text = name;
    }

    private void SetRank(int rank)
    {
        // A rank of 0 or below means no entry was submitted, so a localized placeholder is shown
        // instead of a number.
        if (rank > 0)
        {
            m_rank.text = rank.ToString();
        }
        else
        {
            m_rank.text = Localization.Get("RANKING_INFO_RANK_NO_SUBMIT");
        }
    }

    private void SetIcon(int id, int rarity, int level, bool is_awaken)
    {
        HeroIcon category = HeroIcon.Create();
        // Only id, rarity and level are filled in; this temporary record exists just to feed
        // HeroIcon.SetHero.
        SvUserHeroData data = new SvUserHeroData();
        data.rarity = rarity;
        data.level = level;
        data.hero_id = id;

        category.SetHero(data, is_awaken, false);
        category.SetDepth(5);
        m_icon = category;

        Transform icon_transform = category.transform;
        // The icon is reparented under the node and reset to origin, no rotation and unit scale,
        // so it sits exactly on the node wherever it was created.
        icon_transform.parent = m_icon_node;
        icon_transform.localPosition = Vector3.zero;
        icon_transform.localRotation = Quaternion.identity;
        icon_transform.localScale = Vector3.one;
    }

    private void SetFrame(RankingWindow window, bool is_player)
    {
        // Tab index 3 never shows a time. For the player's own row the time also needs
        // IsEntryRanking. For example, on tab 0 with IsEntryRanking false, the player row hides
        // its time while other rows show theirs.
        bool is_active_time = (window.SelectTabIndex != 3);
        if (is_player)
        {
            is_active_time = is_active_time && window.IsEntryRanking;
        }
        m_time.gameObject.SetActive(is_active_time);

        switch (window.SelectRankingType)
        {
            case RankingCountTypeDef.PVP_POINT:
                {
                    if (is_player)
                    {
                        //--------------------------------------
                        // プレイヤー
                        Frame frame = SelectFrame((int)Frame.Type.Player);
                        // The Player layout uses two slots: slot 0 shows this row's ranking points
                        // and slot 1 shows the logged-in user's deco_point from UserDataManager.
                        // Both use the PVP unit text.
                        frame.ones[0].SetIconSprite("icon_rank");
                        frame.ones[1].SetIconSprite("icon_decoration_point");
                        frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_PVP", m_ranking_data.point));
                        frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_PVP", UserDataManager.Param.deco_point));
                        //----
                    }
                    else
                    {
                        //--------------------------------------
                        // それ以外
                        Frame frame = SelectFrame((int)Frame.Type.PointOnly);
                        frame.ones[0].SetIconSprite("icon_rank");
                        frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_PVP", m_ranking_data.point));
                        //----
                    }
                    if (is_active_time)
                    {
                        // PVP rows use the attack-time prefix, while every other ranking type uses
                        // the login-time prefix.
                        SetAttackTime(m_ranking_data.time);
                    }
                }
                break;
            case RankingCountTypeDef.GOLD:
                {
                    Frame frame = SelectFrame((int)Frame.Type.PointOnly);
                    frame.ones[0].SetIconSprite("icon_gold");
                    frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_GOLD", m_ranking_data.point));
                    if (is_active_time)
                    {
                        SetLoginTime(m_ranking_data.time);
                    }
                }
                break;
            case RankingCountTypeDef.FOOD:
                {
                    Frame frame = SelectFrame((int)Frame.Type.PointOnly);
                    frame.ones[0].SetIconSprite("icon_food");
                    frame.ones[0].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_FOOD", m_ranking_data.point));
                    if (is_active_time)
                    {
                        SetLoginTime(m_ranking_data.time);
                    }
                }
                break;
            case RankingCountTypeDef.EXP:
                {
                    Frame frame = SelectFrame((int)Frame.Type.WithCaption);
                    frame.ones[0].SetLabelText(Localization.Get("RANKING_CELL_CAPTION_EXP"));
                    frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_EXP", m_ranking_data.point));
                    if (is_active_time)
                    {
                        SetLoginTime(m_ranking_data.time);
                    }
                }
                break;
            case RankingCountTypeDef.WANTED_POSTER:
                {
                    Frame frame = SelectFrame((int)Frame.Type.WithCaption);
                    frame.ones[0].SetLabelText(Localization.Get("RANKING_CELL_CAPTION_WANTED_POSTER"));
                    frame.ones[1].SetLabelText(GetPointText("RANKING_CELL_POINT_UNIT_WANTED_POSTER", m_ranking_data.point));
                    if (is_active_time)
                    {
                        SetLoginTime(m_ranking_data.time);
                    }
                }
                break;
            default:
                {
                    Frame frame = SelectFrame((int)Frame.Type.WithCaption);
                    // Ranking types not listed above fall back to the window's own ranking name as
                    // the caption and show the raw point number with no unit text.
                    frame.ones[0].SetLabelText(window.SelectRankingName);
                    frame.ones[1].SetLabelText(m_ranking_data.point.ToString());
                    if (is_active_time)
                    {
                        SetLoginTime(m_ranking_data.time);
                    }
                }
                break;
        }
    }
    //  フレームの選択
    private Frame SelectFrame(int frame_type)
    {
        for (int i = 0; i < m_frames.Length; i++)
        {
            // Example: frame_type 1 activates m_frames[1] and deactivates elements 0 and 2.
            // frame_type must be a valid index into m_frames, or the return line throws.
            m_frames[i].obj.SetActive(i == frame_type);
        }
        return m_frames[frame_type];
    }

    // 時刻設定
    private void SetAttackTime(long time)
    {
        SetTime(time, "RANKING_ATTACK_TIME");
    }
    private void SetLoginTime(long time)
    {
        SetTime(time, "RANKING_LOGIN_TIME");
    }
    private void SetTime(long time, string msg_key)
    {
        // The stored time is converted by TimeUtil and appended to the localized prefix as
        // year/month/day and hour:minute. Month, day and hour have no leading zero, so hour 9
        // prints as 9:05.
        System.DateTime dt = TimeUtil.GetDateTime(time);
        m_time.text = Localization.Get(msg_key) + dt.ToString("yyyy/M/d H:mm");
    }

    // ポイント表記取得
    string GetPointText(string localize_ley, int point)
    {
        // The localized string serves as the format pattern and receives the point as its first
        // argument, so the unit wording and its placement live in the localization text.
        return string.Format(Localization.Get(localize_ley), point);
    }

    // 自分の背景
    void SetPlayerCellFrame(bool is_active)
    {
        m_player_cell_frame.SetActive(is_active);
    }
}
