/*
 * Hosts a three-tab item box on a scroll-list window: Load sets localized tab captions, zero
 * badges and one shared change handler, then selects the item tab. On each selection the handler
 * disables the other tabs, reloads the chosen tab's data, builds its cells or shows its empty
 * text, and hands that tab a refresh callback and a close callback. Closing the window destroys
 * its full-window object.
 */
using UnityEngine;

/**
 * アイテムボックスウィンドウ
 */
public class ItemBoxWindow : MonoBehaviour
{
	public UILabel m_title;						// タイトル
	public GameObject m_cell;					// プレハブ
	private ScrollListWithTabWindow m_window;	// ListItem Window

	/// <summary>
	/// The array order must match the TabType indices and the empty-text keys in OnClickTab, since
	/// all three are indexed by the selected toggle index.
	/// </summary>
	private ItemBoxTab[] m_tabs = new ItemBoxTab[]{ new ItemBoxTabItem(), new ItemBoxTabWantedPoster(), new ItemBoxTabDrawing() };

	// タブ種別
	private struct TabType
	{
		public const int Item = 0;
		public const int WantedPoster = 1;
		public const int Drawing = 2;
	};

	/**
	 * アイテムボックスウィンドウを生成して開く
	 */
	public static ItemBoxWindow CreateAndOpen()
	{
		// ウィンドウ作成
		ScrollListWithTabWindow window = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow( "Assets/Resources/Prefabs/Interfaces/Sim/item_box_list.prefab", PANEL_TYPE.UI_DIALOG);
		window.SetDelegate();
		window.SetTabLayout( ScrollListWithTabWindow.TabLayout.Three);

		// インスタンス取得
		ItemBoxWindow msgwin = window.gameObject.GetComponent<ItemBoxWindow>();
		msgwin.Load();
		msgwin.SetActive( true);
		msgwin.Open();
		return msgwin;
	}

	/**
	 * ウィンドウ読み込み
	 */
	public void Load()
	{
		m_window = GetComponent<ScrollListWithTabWindow>();
	
		// The handlers are combined with the existing delegates rather than replacing them.
		m_window.OpenedDelegate = m_window.OpenedDelegate + OnOpen;
		m_window.ClosedDelegate = m_window.ClosedDelegate + OnClose;

		m_window.SetToggleText( TabType.WantedPoster, Localization.Get( "ITEM_BOX_CAPTION_WANTED_POSTER"));	// 指名手配書
		m_window.SetToggleText( TabType.Drawing, Localization.Get( "ITEM_BOX_CAPTION_DRAWING"));				// 手配書
		m_window.SetToggleText( TabType.Item, Localization.Get( "ITEM_BOX_CAPTION_ITEM"));						// アイテム
	
		m_window.SetToggleMarkNum( TabType.WantedPoster, 0);
		m_window.SetToggleMarkNum( TabType.Drawing, 0);
		m_window.SetToggleMarkNum( TabType.Item, 0);

		m_window.SetToggleChangeEvent( TabType.WantedPoster, OnClickTab);
		m_window.SetToggleChangeEvent( TabType.Drawing, OnClickTab);
		m_window.SetToggleChangeEvent( TabType.Item, OnClickTab);

		m_window.SelectToggle( TabType.Item);
		m_window.SelectReserve( TabType.Item);
	}

	/**
	 * アクティブ化
	 */
	public void SetActive( bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive( is_active);
	}

	/**
	 * ウィンドウリスト取得
	 */
	public void Open()
	{
		SetActive( true);
		m_window.Open();
	}

	private void OnOpen()
	{
	}
	private void OnClose()
	{
		UIManager.DestroyUIObject( m_window.m_full_window.gameObject);
	}

	/**
	 * タブクリック
	 */
	private void OnClickTab( bool b)
	{
		// Calls with false are ignored, so only a selection does any work.
		if( b == true)
		{
			int selectIndex = m_window.GetSelectedToggleIndex();

			// 非選択時に非表示に
			for( int i = 0; i < 3; i++)
			{
				if( i != selectIndex)
				{
					m_tabs[i].DisableTab();
				}
			}

			// 各タブの情報
			m_title.text = m_window.GetToggleText( selectIndex);
			m_tabs[selectIndex].LoadItemData();
			if( m_tabs[selectIndex].CreateCell( m_cell, m_window.GetListNode()) == false)
			{
				string[] boxTxtLabel = new string[]
				{
					"ITEM_BOX_EMPTY_TEXT_ITEM",				// アイテム
					"ITEM_BOX_EMPTY_TEXT_WANTED_POSTER",	// 指名手配書
					"ITEM_BOX_EMPTY_TEXT_DRAWING",			// 手配書
				};

				// テキスト設定
				m_window.SetCenterLabelText( Localization.Get( boxTxtLabel[selectIndex]));
			}
			else
			{
				m_window.HideCenterLabel();
			}

			// コールバック設定
			m_tabs[selectIndex].m_refesh_callback = ListRefreshCallback;
			m_tabs[selectIndex].m_close_callback = CloseRequestCallback;
			m_window.SetRepositionNow();
			m_window.ResetPostion();

			// Scrollbars are updated each time the grid finishes repositioning, so their range
			// follows the new cell count.
			m_window.m_ui_grid.onReposition = () =>
			{
				m_window.m_scroll_view.UpdateScrollbars();
			};
		}
	}

	/**
	 * アイテムボックスのリストをリロード
	 */
	private void ListRefreshCallback()
	{
		int index = m_window.GetSelectedToggleIndex();

		// Disabling the current tab first lets OnClickTab rebuild it from fresh data as if it had
		// just been selected.
		m_tabs[index].DisableTab();
		OnClickTab( true);
	}

	/**
	 * ウィンドウを閉じてホーム画面へ遷移依頼
	 */
	private void CloseRequestCallback()
	{
		m_window.Close();
	}
}
