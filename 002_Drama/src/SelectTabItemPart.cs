/*
 * Displays one selectable item in a tab list and forwards its item and info button clicks to
 * caller-supplied callbacks. Setup clears the previous state and then fills the icon, name, frame,
 * level, crew count, sub text, rarity stars and flags from a TabItemData. The icon comes from an
 * asset bundle path. Update keeps retrying the load while no texture is set and fades the icon in
 * once it arrives. The bundle for the current path is unloaded when the path changes or the object
 * is destroyed. A non-empty none_text greys out every widget except its own label.
 */
using System;
using UnityEngine;

public class SelectTabItemPart : MonoBehaviour
{
    [SerializeField]
    public UIEventListener m_item_button;
    [SerializeField]
    private UIEventListener m_info_button;
    [SerializeField]
    private UITexture m_item_icon;
    [SerializeField]
    private UILabel m_item_name;
    [SerializeField]
    private UICustomLabel m_text_01;
    [SerializeField]
    private UILabel m_text_02;
    [SerializeField]
    private UILabel m_level_label;
    [SerializeField]
    private UISprite m_unit_frame;
    [SerializeField]
    private UISprite m_unit_icon;
    [SerializeField]
    private UISprite m_rarity_icon;
    [SerializeField]
    private UILabel m_cant_set_label;
    [SerializeField]
    private UISprite m_leader_icon;
    [SerializeField]
    private GameObject m_not_building_frame;
    [SerializeField]
    private UILabel m_not_building_label;
    [SerializeField]
    private UISprite m_bg;
    public int m_item_index;
    public SELECT_TAB_MENU_TYPE m_tab_menu_type;
    public TabItemData m_tab_item_data;
    /// <summary>
    /// Width of the rarity icon as authored in the prefab, read in Awake; SetRarity multiplies it
    /// by the rarity.
    /// </summary>
    private int m_rarity_star_width;
    private UIWidget[] m_widgets = new UIWidget[0];
    /// <summary>
    /// Path of the currently loaded icon bundle; it is compared to skip reloading and used to
    /// unload on change or destroy.
    /// </summary>
    private string m_crnt_pict_path = string.Empty;

    public UISprite BG { get { return m_bg; } }

    private System.Action<SelectTabItemPart> m_ItemButtonDelegate;
    public System.Action<SelectTabItemPart> ItemButtonDelegate
    {
        set
        {
            m_ItemButtonDelegate = value;
        }

        get
        {
            return m_ItemButtonDelegate;
        }
    }
    protected System.Action<SelectTabItemPart> m_InfoButtonDelegate;
    public System.Action<SelectTabItemPart> InfoButtonDelegate
    {
        set
        {
            m_InfoButtonDelegate = value;
        }

        get
        {
            return m_InfoButtonDelegate;
        }
    }

    void Awake()
    {
        // Widgets are collected once here, so SetColor and SetDepth only affect children that
        // exist at Awake.
        m_widgets = gameObject.GetComponentsInChildren<UIWidget>();
        m_rarity_star_width = m_rarity_icon.width;

        if (m_item_button != null)
        {
            m_item_button.onClick = OnClickItem;
        }

        if (m_info_button != null)
        {
            m_info_button.onClick = OnClickInfo;
        }
    }

    void Update()
    {
        // Polls each frame while the icon has no texture, covering a load in SetTexture that
        // returned null. When it succeeds, alpha goes from 0 to 1 over 0.2 seconds and the child
        // colours are refreshed when the tween finishes.
        if (m_item_icon != null && m_item_icon.mainTexture == null)
        {
            m_item_icon.mainTexture = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
            if (m_item_icon.mainTexture != null)
            {
                // フェード種類
                m_item_icon.alpha = 0f;
                TweenAlpha alpha = TweenAlpha.Begin(m_item_icon.gameObject, 0.2f, 1.0f);
                alpha.SetStartToCurrentValue();
                alpha.onFinished.Add(new EventDelegate(ForceUpdateColor));
            }
        }
    }

    // 孫の色更新時のチラつき対策
    void ForceUpdateColor()
    {
        NGUIColorInheritance color_inheritance = GetComponent<NGUIColorInheritance>();
        if( color_inheritance )
        {
            color_inheritance.UpdateChild(m_item_icon);
        }
    }

    private void OnDestroy()
    {
        AssetBundleData.Unload(m_crnt_pict_path, true);
    }

    /// <summary>
    /// Both callbacks are cleared before each Setup, so a null callback passed to Setup leaves that
    /// button inert instead of keeping an older handler.
    /// </summary>
    private void Init()
    {
        //デリゲート
        ItemButtonDelegate = null;
        InfoButtonDelegate = null;

        m_leader_icon.gameObject.SetActive(false);
        m_info_button.gameObject.SetActive(false);
    }

    public void Setup(TabItemData data, System.Action<SelectTabItemPart> select_item = null, System.Action<SelectTabItemPart> select_info = null)
    {
        Init();

        m_tab_item_data = data;
        SetTexture(data.texture_path);
        SetName(data.name);
        SetFrame(data.unit_type, data.id, data.is_awoken);
        SetLevel(data.level);
        SetCrewNum(data.crew_num, data.crew_capacity);
        SetSubText(data.text_02);
        SetRarity(data.rarity);
        SetNonBuildingFrame(data.non_building_frame);
        m_info_button.gameObject.SetActive(data.is_info_button);
        m_leader_icon.gameObject.SetActive(data.is_leader);

        // グレーアウト用
        m_cant_set_label.text = data.none_text;
        // Greyed out exactly when none_text is non-empty; the label itself is excluded in
        // SetColor, so the reason text keeps its own colour.
        SetColor(data.none_text == string.Empty);

        SetButton(select_item, select_info);
    }

    private void SetColor(bool active)
    {
        Color col = (active == true) ? Color.white : Color.gray;
        foreach (var widget in m_widgets)
        {
            if (widget != m_cant_set_label)
            {
                widget.color = col;
            }
        }
    }

    public void SetDepth(int depth)
    {
        // Adds to each widget's current depth rather than setting it, so two calls with 10 raise
        // every widget by 20.
        foreach (var widget in m_widgets)
        {
            widget.depth += depth;
        }
    }

    public void SetDepth(UIWidget panel)
    {
        if (panel != null)
        {
            SetDepth(panel.depth);
        }
    }

    private void SetButton(System.Action<SelectTabItemPart> select_item = null, System.Action<SelectTabItemPart> select_info = null)
    {
        if (select_item != null)
        {
            ItemButtonDelegate = select_item;
        }

        if (select_info != null)
        {
            InfoButtonDelegate = select_info;
        }
    }

    public void SetName(string name)
    {
        m_item_name.gameObject.SetActive(name != string.Empty);
        if (name != string.Empty)
        {
            m_item_name.text = name;
        }
    }

    private void SetTexture(string path)
    {
        // A null path keeps whatever icon is already shown.
        if (path == null)
        {
            return;
        }

        // アイコンが違ったら上書き
        if (path.Equals(m_crnt_pict_path) == false)
        {
            // 前のアイコンを破棄
            if (!string.IsNullOrEmpty(m_crnt_pict_path))
            {
                m_item_icon.mainTexture = null;
                AssetBundleData.Unload(m_crnt_pict_path, true);
            }

            m_crnt_pict_path = path;
            AssetBundleManager.LoadFile(path, true);
            Texture2D tex = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
            // A missing texture leaves the icon transparent with no texture, which lets Update
            // keep retrying the load.
            if (tex == null)
            {
                m_item_icon.mainTexture = null;
                m_item_icon.alpha = 0;
            }
            else
            {
                m_item_icon.mainTexture = tex;
                m_item_icon.alpha = 1;
            }
        }
    }

    private void SetFrame(int unit_category, int hero_id, bool is_awoken)
    {
        // A negative category hides both the frame and the type icon; the sprite names depend only
        // on hero_id and is_awoken.
        m_unit_frame.gameObject.SetActive(unit_category >= 0);
        m_unit_icon.gameObject.SetActive(unit_category >= 0);

        if (unit_category >= 0)
        {
            // アイコンが違ったら上書き
            m_unit_frame.spriteName = HeroUtil.GetHeroIconFrameName(hero_id, is_awoken);
            m_unit_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, is_awoken);
        }
    }

    private void SetLevel(int level)
    {
        m_level_label.gameObject.SetActive(level > 0);
        if (level > 0)
        {
            string level_format = Localization.Get("COMMON_ICON_LEVEL");
            m_level_label.text = string.Format(level_format, level);
        }
    }

    private void SetCrewNum(int crew_num, int crew_capacity)
    {
        // Hidden when capacity is 0 or less, though the text is still written; for 3 of 5 crew it
        // reads as the follower icon tag followed by 3/5.
        m_text_01.gameObject.SetActive(crew_capacity > 0);
        const string crew_font = "<icon=font_follower_icon_20>";
        m_text_01.SetTagText(crew_font + crew_num + "/" + crew_capacity);
    }

    private void SetSubText(string text)
    {
        m_text_02.gameObject.SetActive(text != string.Empty);

        m_text_02.text = text;
    }

    private void SetRarity(int rarity)
    {
        m_rarity_icon.gameObject.SetActive(rarity > 0);
        if (rarity > 0)
        {
            // For example, a rarity of 3 with an authored width of 20 gives 60, showing three
            // stars.
            m_rarity_icon.width = m_rarity_star_width * rarity;
        }
    }

    //拠点建造なし
    private void SetNonBuildingFrame(bool non_building)
    {
        m_not_building_frame.SetActive(non_building);
        m_not_building_label.text = Localization.Get("SHIP_BUILDING_LIST_NOT_BUILDING");
    }

    #region UIボタンイベント
    /// <summary>
    /// No select sound plays when no item callback is set.
    /// </summary>
    private void OnClickItem(GameObject go)
    {
        if (m_ItemButtonDelegate != null)
        {
            SeManager.PlaySelect();
            m_ItemButtonDelegate(this);
        }
    }

    private void OnClickInfo(GameObject go)
    {
        if (m_InfoButtonDelegate != null)
        {
            SeManager.PlaySelect();
            m_InfoButtonDelegate(this);
        }
    }
    #endregion
}
