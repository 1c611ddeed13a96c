/*
 * Builds and drives a sliding tab panel that lists ships or heroes for the player to pick from.
 * CreateTabMenu instantiates the prefab under a UI anchor and leaves it inactive. A later
 * Set...List call then resets the back button and sort background, hands the caller's callbacks to
 * the list component, activates the panel, fills the list and plays the slide tweens forward.
 * Closing from the back button, the wall collider or the back message runs the close callback,
 * clears every callback, plays the tweens in reverse and destroys the object once the first active
 * tween finishes. Awake pushes the object onto StaticManager, and closing pops it.
 */
using System;
using UnityEngine;

public class SelectTabMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever menu instance woke last.
    /// </summary>
    public static SelectTabMenu s_select_tab_menu = null;
    [SerializeField]
    private UIEventListener m_back_button;
    [SerializeField]
    private GameObject m_back_button_root;
    [SerializeField]
    private UIGrid m_ui_grid;
    [SerializeField]
    private TweenPosition[] m_tween_pos;
    [SerializeField]
    private UISprite m_sort_button_bg;
    [SerializeField]
    private SortButton m_sort_button;
    [SerializeField]
    private BoxCollider m_wall_col;
    [SerializeField]
    public SelectTabMenuList m_list;
    /// <summary>
    /// SetBgDimension switches the sort button background between this width, used when the sort
    /// button is shown, and m_bg_size_can_not_sort.
    /// </summary>
    [SerializeField]
    private int m_bg_size_can_sort = 240;

    [SerializeField]
    private int m_bg_size_can_not_sort = 80;

    private Action<GameObject> m_CloseButtonDelegate;
    /// <summary>
    /// Filled once in Awake with every UIWidget under this object; SetDepth shifts all of them.
    /// </summary>
    private UIWidget[] m_widgets;
    private SortWorkHeroTablist m_sort_work;
    /// <summary>
    /// NGUI tweens switch themselves off when they finish, so this stays true while any open or
    /// close slide is still running.
    /// </summary>
    public bool IsTweenPlaying
    {
        get
        {
            foreach (TweenPosition tween in m_tween_pos)
            {
                if (tween.enabled)
                {
                    return true;
                }
            }
            return false;
        }
    }

    //------------------------------------------------------------
    // 汎用タブメニュー生成.
    // 基本的にはwindowを開いた時に一括で生成する使い方.
    // ノードに設置して使うことは想定していない.
    //------------------------------------------------------------
    public static SelectTabMenu CreateTabMenu(GameObject parent, PANEL_TYPE panel = PANEL_TYPE.UI_MAIN)
    {
        // The parent argument only supplies the name; the panel is placed under the chosen panel's
        // center anchor instead.
        GameObject obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/select_tab_item.prefab") as GameObject;
        GameObject root = Instantiate(obj) as GameObject;
        Transform parent_trans = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
        root.transform.parent = parent_trans;
        root.transform.localScale = Vector3.one;
        root.name = parent.name + "_tab_menu";
        UIManager.Manage(root, true);
        SelectTabMenu tab_window = root.GetComponent<SelectTabMenu>();
        // Kept hidden until one of the Set...List methods activates and fills it.
        root.SetActive(false);
        return tab_window;
    }

    public void SetDepth(UIWidget bg)
    {
        if (bg != null)
        {
            // Offsets are relative: with a background at depth 10, child widgets at depths 1 and 3
            // move to 11 and 13.
            SetDepth(bg.depth);
        }
    }

    public void SetDepth(int depth)
    {
        foreach (UIWidget widget in m_widgets)
        {
            // Adds to the current depth rather than assigning it, so a second call shifts the
            // widgets again.
            widget.depth += depth;
        }
    }
    

    private void Awake()
    {
        s_select_tab_menu = this;
        m_widgets = this.GetComponentsInChildren<UIWidget>();
        StaticManager.Push(gameObject);
    }

    public Action<GameObject> CloseButtonDelegate
    {
        get { return m_CloseButtonDelegate; }
        set { m_CloseButtonDelegate = value; }
    }

    //閉じるボタンの有効化
    private void SetActiveCloseButotn(bool is_active)
    {
        // When the button is hidden, its previous onClick stays attached but cannot be clicked.
        m_back_button.gameObject.SetActive(is_active);
        if (is_active)
        {
            m_back_button.onClick = OnClickClose;
        }
    }

    private void Init()
    {
        // Resets to the no-sort layout; the hero list methods widen the background again
        // afterwards.
        SetActiveCloseButotn(true);
        m_sort_button.gameObject.SetActive(false);
        SetBgDimension(false);
    }

    /// <summary>
    /// Only non-null arguments overwrite a callback; null ones leave the earlier handler in place.
    /// </summary>
    private void SetDelegate(Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null)
    {
        if (selectItem != null)
        {
            m_list.SelectItem = selectItem;
        }
        if (selectInfo != null)
        {
            m_list.SelectInfo = selectInfo;
        }
        if (close != null)
        {
            CloseButtonDelegate = close;
        }
        if (dragOut != null)
        {
            m_list.DragOutItem = dragOut;
        }
    }

    /// <summary>
    /// Called at the start of CloseAndDestroy, so no select, info or drag callback can fire while
    /// the panel slides out.
    /// </summary>
    public void InitDelegate()
    {
        if (m_list != null)
        {
            m_list.SelectItem = null;
            m_list.SelectInfo = null;
            m_list.DragOutItem = null;
        }
        CloseButtonDelegate = null;
    }

    public void SetShipList(Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null)
    {
        Init();
        SetDelegate(selectItem, selectInfo, close, dragOut);
        this.gameObject.SetActive(true);
        // Ship lists get no sort button and no wall collider; only the slide-in follows.
        m_list.SetShipList();
		OpenAnim();
    }

    public void SetOnBoardHeroList(long user_ship_id, Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null) 
    {
        Init();
        SetDelegate(selectItem, selectInfo, close, dragOut);

        //初期位置をセットするアニメが入るので、ここでスクリプトを止める
        foreach (TweenPosition tween in m_tween_pos)
        {
            tween.enabled = false;
        }
        // Activated after the tweens are stopped; OpenAnim enables them again and plays them
        // forward.
        this.gameObject.SetActive(true);
        SetBgDimension(true);
        m_list.SetOnboardHeroList(user_ship_id);
        SetSortHero();
        // Makes taps outside the panel close it through OnWall.
        SetWall(true);
		OpenAnim();
    }

    public void SetCrewSettingHeroList(long now_user_hero_id, Action<SelectTabItemPart> selectItem = null, Action<SelectTabItemPart> selectInfo = null, Action<GameObject> close = null, Action<SelectTabItemPart, Vector2> dragOut = null)
    {
        Init();
        SetDelegate(selectItem, selectInfo, close, dragOut);
        //初期位置をセットするアニメが入るので、ここでスクリプトを止める
        foreach (TweenPosition tween in m_tween_pos)
        {
            tween.enabled = false;
        }
        this.gameObject.SetActive(true);
        SetBgDimension(true);
        m_list.SetupHeroList(now_user_hero_id);
        SetSortHero();
        SetWall(true);
        OpenAnim();
    }

    private void SetSortHero()
    {
        m_sort_button.gameObject.SetActive(true);
        // The names of HeroSortCondition become the sort options, and the chosen option reaches
        // the list through m_list.OnSortChange.
        m_sort_button.CreateSortList(m_list.OnSortChange, Enum.GetNames(typeof(SortListHero.HeroSortCondition)), -1);

        SetBgDimension(true);
    }

    private void SetBgDimension(bool sort)
    {
        if (sort)
        {
            m_sort_button_bg.width = m_bg_size_can_sort;
        }
        else
        {
            m_sort_button_bg.width = m_bg_size_can_not_sort;
        }
    }

    private void SetWall(bool active)
    {
        if (active)
        {
            // Covers an 1800 by 1200 area with zero depth. Clicks that land on it go to OnWall. A
            // false argument leaves the collider unchanged.
            m_wall_col.size = new Vector3(1800, 1200f);
            UIEventListener.Get(m_wall_col.gameObject).onClick = OnWall;
        }
    }

    //閉じる
    private void OnClickClose(GameObject go)
    {
        // The caller's close callback runs before CloseAndDestroy clears it.
        if (m_CloseButtonDelegate != null)
        {
            m_CloseButtonDelegate(go);
        }
        SeManager.PlayCancel();
        CloseAndDestroy();
    }

	private void OnWall(GameObject go) 
	{
		// A tap on the wall behaves the same as the back button, including the cancel sound.
		OnClickClose(go);
	}

    //逆再生させて閉じ、破棄する
    public void CloseAndDestroy()
    {
        InitDelegate();
        bool add_delegate = false;
        foreach (TweenPosition tween in m_tween_pos)
        {
            // Each tween is enabled so that it can play back to its start position.
            tween.enabled = true;
            tween.PlayReverse();
            // Only the first tween whose object is active gets the finish handler, so the object
            // is destroyed once. If none of them is active, no handler is attached here.
            if (!add_delegate && tween.gameObject.activeSelf)
            {
                tween.AddOnFinished(OnFinishCloseAnim);
                add_delegate = true;
            }
        }
        // Pops immediately, while the reverse slide is still playing.
        StaticManager.Pop(gameObject);
    }

    private void OnFinishCloseAnim()
    {
        UIManager.DestroyUIObject(gameObject);
    }

    public void OpenAnim()
    {
        SeManager.PlayOpenWindow();
        foreach (TweenPosition tween in m_tween_pos)
        {
			// Re-enables tweens that the hero list setup switched off.
			tween.enabled = true;
            tween.PlayForward();
        }
    }
    private void SendMessageBack()
    {
        // During the tutorial this opens the quit confirmation instead of closing. Otherwise it
        // closes as the back button would, with this object passed as the sender.
        if(TutorialManager.IsTutorial)
        {
            ApplicationQuitConfirmDialog.Open();
            return;
        }
        OnClickClose(gameObject);
    }
}
