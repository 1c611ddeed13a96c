/*
 * Runs the friend-code search panel. Awake localizes the labels, hides the not-found message and
 * disables the search button; OnChanged_Input then enables the button only for a nine-character
 * code that differs from the player's own. Pressing search raises eventSearch with the typed value
 * as an int. The caller reports back through SetSearchResult and can place a result cell with
 * AddCell.
 */
using System;
using UnityEngine;


public class FriendSearch : MonoBehaviour
{
	const int FRIEND_CODE_LENGTH = 9;


	#region SerializeField

	[SerializeField]
	UILabel		m_title = null;
	[SerializeField]
	UILabel		m_not_found = null;
	[SerializeField]
	UILabel		m_input_caption = null;
	[SerializeField]
	UIButton	m_search_button = null;
	[SerializeField]
	UIInput		m_input = null;
	[SerializeField]
	UILabel		m_search_button_label = null;
	[SerializeField]
	UILabel		m_my_id_caption = null;
	[SerializeField]
	UILabel		m_my_id = null;
	[SerializeField]
	Transform	m_cell_root = null;

	#endregion


	/// <summary>
	/// Compared against the input in OnChanged_Input; it stays 0 until SetMyFriendCode is called.
	/// </summary>
	int			my_friend_code = 0;



	/// <summary>
	/// フレンド探しの検索ボタンが押された時のアクション
	/// </summary>
	public event Action<int>	eventSearch;



	void Awake()
	{
		m_input.label.text = string.Empty;
		m_not_found.gameObject.SetActive( false );
		m_search_button.isEnabled = false;
		// Any subscriber added before Awake is dropped here, so listeners must subscribe
		// afterwards.
		eventSearch = null;

		EventDelegate.Add( m_search_button.onClick, OnClicked_Search );
		EventDelegate.Add( m_input.onChange, OnChanged_Input );

		m_title.text = Localization.Get( "FRIEND_SEARCH_TITLE" );
		m_not_found.text = Localization.Get( "FRIEND_SEARCH_NOT_FOUND_MESSAGE" );
		m_input_caption.text = Localization.Get( "FRIEND_SEARCH_INPUT_CAPTION" );
		m_search_button_label.text = Localization.Get( "FRIEND_SEARCH_SEARCH_BTN" );
		m_my_id_caption.text = Localization.Get( "FRIEND_SEARCH_MY_ID_CAPTION" );
	}

	/// <summary>
	/// 自分のフレンドコードをセット
	/// </summary>
	public void SetMyFriendCode( int my_friend_code )
	{
		this.my_friend_code = my_friend_code;
		m_my_id.text = this.my_friend_code.ToString();
	}

	/// <summary>
	/// 表示非表示設定
	/// </summary>
	public void SetActive( bool is_active )
	{
		this.gameObject.SetActive( is_active );
	}

	/// <summary>
	/// セルを追加
	/// </summary>
	public void AddCell( Transform cell )
	{
		// The local transform is reset after reparenting, so the cell sits at m_cell_root's
		// origin, unscaled and unrotated.
		cell.parent = m_cell_root;
		cell.localPosition = Vector3.zero;
		cell.localScale = Vector3.one;
		cell.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// フレンド検索結果
	/// </summary>
	public void SetSearchResult( bool is_find )
	{
		m_not_found.gameObject.SetActive( !is_find );
	}

	void OnClicked_Search()
	{
		if( eventSearch != null ){
			eventSearch( m_input.value.ToInt() );
		}
	}

	void OnChanged_Input()
	{
		bool enable = false;
		// Only length is checked here: the field takes digits only (its integer validation).
		// Any nine-digit value fits in an int, maximum 999999999.
		if( m_input.value.Length == FRIEND_CODE_LENGTH ){
			int f_code = int.Parse( m_input.value );
			// Example: with own code 123456789, typing 123456789 keeps the button disabled,
			// 987654321 enables it, and any 8-character input disables it.
			enable = ( f_code != my_friend_code );
		}
		m_search_button.isEnabled = enable;
	}
}
