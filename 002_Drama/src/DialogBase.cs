/*
 * Base for dialog windows. It picks one of four button layouts, formats and measures the message,
 * resizes the scroll panel, text frame and window to fit, and turns a button press into a reply.
 * SetTexts hands OnReplied to the chosen DialogDetail, whose click handler plays a sound and
 * reports Accept or Deny. OnReplied stores the reply and closes, and OnClosed passes that reply to
 * the closed callback and then destroys the window. The static format arguments are shared by all
 * dialogs and are used up by the next SetTexts call on any dialog.
 */
using UnityEngine;
using System;

public abstract class DialogBase : WindowContentBase
{
	// ボタン表示用
	public abstract class DialogDetail
	{
		/// <summary>
		/// SetTexts copies this into m_enable_x_button; no layout here changes it from true.
		/// </summary>
		public bool m_enable_cancel = true;
		/// <summary>
		/// Set by Initialize and invoked without a null check, so Initialize must run before any
		/// button click.
		/// </summary>
		protected System.Action<WindowResponse.Reply> eventReply = null;
		public abstract void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny = "");
		protected abstract void OnClicked (GameObject go);
	}
	
	// YesNoタイプ
	[Serializable]
	public class YesNoDialog : DialogDetail
	{
		public UIEventListener m_button_accept = null;
		public UICustomLabel m_text_accept = null;
		public UIEventListener m_button_deny = null;
		public UICustomLabel m_text_deny = null;
		
		/// <summary>
		/// Swaps the two buttons' positions on every call, so the accept button sits where the
		/// prefab placed deny; a second Initialize on the same instance swaps them back.
		/// </summary>
		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			
			// ボタンの位置を入れ替える
			Vector3 deny_position = m_button_deny.transform.localPosition;
			Vector3 accept_position = m_button_accept.transform.localPosition;
			m_button_accept.transform.localPosition = deny_position;
			m_button_deny.transform.localPosition = accept_position;
			
			// onClick is assigned, not added to, so it replaces any earlier handler on these
			// buttons.
			m_button_accept.onClick = OnClicked;
			m_button_deny.onClick = OnClicked;
			
			m_button_accept.gameObject.SetActive(true);
			m_button_deny.gameObject.SetActive(true);
			
			// ボタンのテキストをセット
			m_text_accept.SetTagText(btn_accept);
			m_text_deny.SetTagText(btn_deny);
		}
		
		protected override void OnClicked (GameObject go)
		{
			// Buttons are matched by the clicked GameObject's instance ID; a click from any other
			// object sends no reply.
			if (go.GetInstanceID() == m_button_accept.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Accept);
			}
			else if (go.GetInstanceID() == m_button_deny.gameObject.GetInstanceID())
			{
				SeManager.PlayCancel();
				eventReply(WindowResponse.Reply.Deny);
			}
		}
	}
	
	[Serializable]
	public class NoYesDialog : DialogDetail
	{
		public UIEventListener m_button_accept = null;
		public UICustomLabel m_text_accept = null;
		public UIEventListener m_button_deny = null;
		public UICustomLabel m_text_deny = null;
		
		/// <summary>
		/// Same as YesNoDialog except that the buttons keep the positions they have in the prefab.
		/// </summary>
		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			m_button_accept.onClick = OnClicked;
			m_button_deny.onClick = OnClicked;
			
			m_button_accept.gameObject.SetActive(true);
			m_button_deny.gameObject.SetActive(true);
			
			// ボタンのテキストをセット
			m_text_accept.SetTagText(btn_accept);
			m_text_deny.SetTagText(btn_deny);
		}
		
		protected override void OnClicked (GameObject go)
		{
			if (go.GetInstanceID() == m_button_accept.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Accept);
			}
			else if (go.GetInstanceID() == m_button_deny.gameObject.GetInstanceID())
			{
				SeManager.PlayCancel();
				eventReply(WindowResponse.Reply.Deny);
			}
		}
	}
	
	[Serializable]
	public class ConfirmDialog : DialogDetail
	{
		public UIEventListener m_button_confirm = null;
		public UICustomLabel m_text_confirm = null;
		
		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			m_button_confirm.onClick = OnClicked;
			
			m_button_confirm.gameObject.SetActive(true);
			
			// ボタンのテキストをセット
			m_text_confirm.SetTagText(btn_accept);
		}
		
		/// <summary>
		/// Any click routed here counts as Accept, since this layout wires only one button.
		/// </summary>
		protected override void OnClicked (GameObject go)
		{
			SeManager.PlaySelect();
			eventReply(WindowResponse.Reply.Accept);
		}
	}
	
	[Serializable]
	public class SystemDialog : DialogDetail
	{
		public UIEventListener m_button_confirm = null;
		public UICustomLabel m_text_confirm = null;
		
		/// <summary>
		/// Picked by SetTexts for NoCancel and for any other non-matching Type. It behaves like
		/// ConfirmDialog but uses its own serialized button and label.
		/// </summary>
		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			m_button_confirm.onClick = OnClicked;
			
			m_button_confirm.gameObject.SetActive(true);
			
			// ボタンのテキストをセット
			m_text_confirm.SetTagText(btn_accept);
		}
		
		protected override void OnClicked (GameObject go)
		{
			SeManager.PlaySelect();
			eventReply(WindowResponse.Reply.Accept);
		}
	}
	
	/// <summary>
	/// SetTexts maps NoYes to m_noYes, YesNo to m_yesNo, Confirm to m_confirm and NoCancel to
	/// m_system.
	/// </summary>
	public enum Type
	{
		YesNo,
		NoYes,
		Confirm,
		NoCancel
	}

	public YesNoDialog m_yesNo = null;
	public NoYesDialog m_noYes = null;
	public ConfirmDialog m_confirm = null;
	public SystemDialog m_system = null;
	
	public UICustomLabel m_text = null;
	public Transform     m_buttons = null;
	public Transform     m_position_node = null;
	
	public UISprite m_text_frame = null;
	[SerializeField]
	protected UIScrollView m_scroll_view = null;
	/// <summary>
	/// Lower bounds for the clamped text area in SetTexts; the scroll panel's current width and
	/// height are the upper bounds.
	/// </summary>
	public Vector2 scroll_panel_size_min = new Vector2(350f, 170f);
	public Vector2 spacing_between_panel_frame = new Vector2(24f, 24f);
	/// <summary>
	/// Added to the frame width to get the window width.
	/// </summary>
	public float spacing_between_panel_window = 106f;
	
	protected WindowResponse m_response = new WindowResponse();
	/// <summary>
	/// Only OnReplied in this class changes it, so a window closed without a button reply passes
	/// Cancel to the closed callback.
	/// </summary>
	protected WindowResponse.Reply m_reply = WindowResponse.Reply.Cancel;
	
	/// <summary>
	/// Static, so SetContextFormatStrings must be called right before the SetTexts it is meant for;
	/// the next SetTexts on any dialog uses the arguments and clears them.
	/// </summary>
	private static string[] s_context_args;
	private static string[] s_btn_accept_args;

	public static void SetContextFormatStrings( params string[] args )
	{
		s_context_args = args;
	}
	public static void SetButtonAcceptFormatString( params string[] args )
	{
		s_btn_accept_args = args;
	}

	public void SetTexts(Type dialog_type, string context, string title, string btn_accept, string btn_deny = "", NGUIText.Alignment alignment = NGUIText.Alignment.Left)
	{
		// Hides every child under m_buttons; the chosen layout's Initialize then reactivates only
		// its own buttons.
		NGUITools.SetActiveChildren(m_buttons.gameObject, false);
		
		DialogDetail detail = null;
		if (dialog_type == Type.NoYes)
		{
			detail = m_noYes;
		}
		else if (dialog_type == Type.YesNo)
		{
			detail = m_yesNo;
		}
		else if (dialog_type == Type.Confirm)
		{
			detail = m_confirm;
		}
		else
		{
			detail = m_system;
		}
		
		m_text.alignment = alignment;

		// Example: context "Lost {0}" with args {"50"} becomes "Lost 50". The arguments are
		// cleared afterwards so they apply only once.
		if ( s_context_args != null )
		{
			context = string.Format( context, s_context_args );
			s_context_args = null;
		}
		if ( s_btn_accept_args != null )
		{
			btn_accept = string.Format( btn_accept, s_btn_accept_args );
			s_btn_accept_args = null;
		}

		ColorCode.ApplyColor_String(ref context, ColorType.ValletorBlack);
		
		// calculate size in order to change window size and dialog.
		m_window_title = title;
		m_text.SetTagText(context);
		Vector2 size = NGUIText.CalculatePrintedSize(m_text.text);
		// Example with a minimum of 350 and a panel 600 wide: a printed width of 200 becomes 350,
		// and 800 becomes 600.
		float calc_width = Mathf.Clamp(size.x, this.scroll_panel_size_min.x, m_scroll_view.panel.width);
		float calc_height = Mathf.Clamp((float)m_text.height, this.scroll_panel_size_min.y, m_scroll_view.panel.height);
		// Measured against the panel height before SetRect. Example: panel 400, text 250 gives
		// calc_height 250 and dif_height 150.
		float dif_height = m_scroll_view.panel.height - calc_height;
		
		// The width is set before the second SetTagText so that icon tags are laid out again for
		// the final width.
		m_text.width = (int)calc_width;
		
		// replace text by this width with icon.
		if (m_text.m_icons != null && 0 < m_text.m_icons.Length)
		{
			m_text.SetTagText(context);
		}
		
		// panel
		//  when long text arise bounds error, so set e is less than 0.
		int e = 5;	//micro offset.
		// The panel is 5 units wider than the clamped width, e.g. 350 becomes 355; x is reset to 0
		// while y is kept from baseClipRegion.
		m_scroll_view.panel.SetRect(0f, m_scroll_view.panel.baseClipRegion.y, calc_width+e, calc_height);
		
		// frame
		m_text_frame.width = (int)(m_scroll_view.panel.width + spacing_between_panel_frame.x);
		// The frame is the panel plus the spacing on each axis, e.g. a 355×250 panel gives a
		// 379×274 frame.
		m_text_frame.height = (int)(m_scroll_view.panel.height + spacing_between_panel_frame.y);
		
		// change window.
		m_window_size.x = m_text_frame.width + spacing_between_panel_window;
		// Window width is the frame width plus 106 (379 gives 485); height shrinks by dif_height
		// from its current value.
		m_window_size.y = m_window_size.y - dif_height;
		m_window.SetSize(this);
		
		// correct dialog position.
		m_scroll_view.transform.localPosition += Vector3.up * (-dif_height*0.5f);
		// With 150 removed, the scroll view and frame move down 75 and the title node moves up 75.
		// The shifts are added to the current positions, so each further SetTexts on the same
		// dialog moves them again.
		m_text_frame.transform.localPosition += Vector3.up * (-dif_height*0.5f);
		
		// correct window title and close button.
		m_position_node.transform.localPosition += Vector3.up * (dif_height*0.5f);
		
		// when text size over scroll view, scroll view reset pivot top.
		if (m_scroll_view.panel.height < m_text.height)
		{
			// Text taller than the panel is pinned to the top, so ResetPosition shows its start
			// rather than its middle.
			m_scroll_view.contentPivot = UIWidget.Pivot.Top;
			m_scroll_view.ResetPosition();
		}
		
		// ×ボタン押したときの動作
		m_enable_x_button = detail.m_enable_cancel;
		
		// OK/Closeボタンを設定
		SetWindow(this.m_window);
		
		// > setup dialog detail.
		detail.Initialize(OnReplied, btn_accept, btn_deny);
	}

	/// <summary>
	/// Null arguments keep the existing handlers instead of clearing them.
	/// </summary>
	public void SetDelegate(System.Action opened, System.Action<WindowResponse.Reply> closed)
	{
		if (opened != null)
		{
			m_response.eventOpend = opened;
		}
		if (closed != null)
		{
			m_response.eventClosed = closed;
		}
	}

	protected override void OnReplied(WindowResponse.Reply rep)
	{
		// The reply is stored before Close because OnClosed reads it for the closed callback.
		m_reply = rep;
		Close();
		base.OnReplied(rep);
	}

	protected override void OnOpend()
	{
		base.OnOpend ();
		m_response.eventOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The callback runs before DestroyWindow, while the dialog object still exists.
		m_response.eventClosed(m_reply);
		this.DestroyWindow();
	}
}
