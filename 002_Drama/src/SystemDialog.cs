/// <summary>
/// The system's own dialog on the top layer (network errors, maintenance, a required update): a
/// message with one or two buttons, each with its action; a button without a label is not shown. With
/// stay_on_second, the second button's action runs and the dialog stays (a link the player must follow
/// before going on).
/// </summary>
public static class SystemDialog
{
	public static DialogBase Open(string context, string title, System.Action opened, System.Action first_action, string first_label, System.Action second_action, string second_label, bool stay_on_second)
	{
		bool has_first = !string.IsNullOrEmpty(first_label);
		bool has_second = !string.IsNullOrEmpty(second_label);
		DialogBase dialog = DialogMessage.Open(
			has_first && has_second ? DialogBase.Type.YesNo : DialogBase.Type.Confirm,
			context,
			title ?? string.Empty,
			has_first ? first_label : has_second ? second_label : Localization.Get("DIALOG_BUTTON_OK"),
			has_first && has_second ? second_label : string.Empty,
			opened,
			(WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.Cancel) return;
				bool second = rep == WindowResponse.Reply.Deny || !has_first;
				System.Action action = second ? second_action : first_action;
				if (action != null) action();
				if (second && has_second && stay_on_second)
					Open(context, title, opened, first_action, first_label, second_action, second_label, stay_on_second);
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
