/// <summary>
/// The texts and layout of a dialog: a row of the dialog table (by DIALOG_KIND), or made on the spot.
/// Table dialogs hold localisation keys; made ones hold their texts.
/// </summary>
public class UIDialogData : BinaryData
{
	public string title = string.Empty;
	public string context = string.Empty;
	public DialogBase.Type dialog_type = DialogBase.Type.Confirm;
	public string btn_txt_accept = string.Empty;
	public string btn_txt_deny = string.Empty;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Left;

	public UIDialogData() { }

	public UIDialogData(string title, string context, DialogBase.Type dialog_type, string btn_txt_accept, string btn_txt_deny = "")
	{
		this.title = title;
		this.context = context;
		this.dialog_type = dialog_type;
		this.btn_txt_accept = btn_txt_accept;
		this.btn_txt_deny = btn_txt_deny;
	}
}
