/// <summary>
/// The system's own dialog on the top layer (network errors, maintenance, a required update): a
/// message with an OK and a cancel button, each with its action; a button without a text is not
/// shown. closed runs after either. With stay_on_cancel, the cancel button's action runs and the dialog
/// comes back (a link the player must follow before going on).
/// </summary>
public static class SystemDialog
{
	public static DialogBase Open(string context, System.Action opened, System.Action closed, System.Action ok_action, string ok_text, System.Action cancel_action, string cancel_text, bool stay_on_cancel)
	{
		bool has_ok = !string.IsNullOrEmpty(ok_text);
		bool has_cancel = !string.IsNullOrEmpty(cancel_text);
		DialogBase dialog = DialogMessage.Open(
			has_ok && has_cancel ? DialogBase.Type.YesNo : DialogBase.Type.Confirm,
			context,
			string.Empty,
			has_ok ? ok_text : has_cancel ? cancel_text : Localization.Get("DIALOG_BUTTON_OK"),
			has_ok && has_cancel ? cancel_text : string.Empty,
			opened,
			(WindowResponse.Reply rep) =>
			{
				bool cancel = rep == WindowResponse.Reply.Deny || (!has_ok && rep == WindowResponse.Reply.Accept);
				System.Action action = cancel ? cancel_action : rep == WindowResponse.Reply.Accept ? ok_action : null;
				if (action != null) action();
				if (closed != null) closed();
				if (cancel && stay_on_cancel)
					Open(context, opened, closed, ok_action, ok_text, cancel_action, cancel_text, stay_on_cancel);
			},
			NGUIText.Alignment.Center,
			UIAnchor.Side.Center,
			PANEL_TYPE.UI_SYSTEM,
			true);
		// The back key does not answer a system dialog.
		if (dialog != null) dialog.m_window.AndroidBackKeyDelegate = () => { };
		return dialog;
	}
}
