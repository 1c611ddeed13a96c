/*
 * Shows a LogRecord as one scrolling label and hides itself when tapped. Opening and closing go
 * through SetActive, which pairs StaticManager Push and Pop with the GameObject's active flag.
 */
using UnityEngine;
using Drama;

/// <summary>
/// ドラマ用のログビューア
/// </summary>
public class DramaLogViewer : MonoBehaviour
{
	[SerializeField]
	private UIScrollView m_scroll;            //スクロール用

	[SerializeField]
	private UILabel m_label;                  //表示するラベル
	
	//-----------------------------------------

	void Awake()
	{
		// Expects a UIEventListener on the same GameObject.
		var listener = gameObject.GetComponent<UIEventListener>();
		listener.onClick = OnTapped;
	}	

	/// <summary>
	/// ログ情報をセットする
	/// </summary>
	/// <param name="log">ログ</param>
	public void Set( LogRecord log )
	{
		var text = string.Empty;

		foreach( var s in log.m_log )
		{
			// Each entry is followed by a blank line, and each entry holds speaker and text on two
			// lines.
			text = text + s + "\n\n";
		}

		m_label.text = text;

		//表示領域よりラベル高さのほうが大きい場合
		if( m_scroll.panel.height < m_label.height )
		{
			//文章を下寄せして表示
			m_scroll.contentPivot = UIWidget.Pivot.Bottom;
		}

		// Resets after the pivot change so a long log opens at its latest, bottom entry; nothing
		// here sets the pivot back from Bottom.
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// ViewerのActiveFlagを変更する
	/// </summary>
	/// <param name="is_active">trueならアクティブ</param>
	public void SetActive( bool is_active )
	{
		if( is_active )
		{
			StaticManager.Push(gameObject);
		}
		else
		{
			StaticManager.Pop(gameObject);
		}
		
		gameObject.SetActive( is_active );
	}

	//-------------------------
	//イベントハンドラ

	private void OnTapped( GameObject go )
	{
		SeManager.PlaySelect();
		SetActive( false );
	}

	private void SendMessageBack()
	{
		OnTapped(null);
	}
}
