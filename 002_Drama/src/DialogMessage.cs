/*
 * Opens a plain text dialog from a DIALOG_KIND table entry, a UIDialogData row, or raw strings.
 * Each overload narrows to the next, ending in one that creates dialog.prefab, stores the
 * callbacks, lays out texts, and opens the window unless open_default is false.
 */
using UnityEngine;
using System;

/// <summary>
/// Dialog
/// </summary>
public class DialogMessage : DialogBase
{
	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static DialogBase Open (DIALOG_KIND kind,
								   System.Action opened = null, 
                                   System.Action<WindowResponse.Reply> closed = null) {

        // The row is looked up by the enum's integer value; a missing row returns null, so callers
        // must check the result.
        UIDialogData data = DataTableManager.GetData<UIDialogData>( (int)kind );
        if ( data == null )
        { 
            return null;
        }

        // Always localizes, anchors at center, uses the UI_DIALOG panel and opens at once.
        return Open ( data, opened, closed,true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );
    }

    public static DialogBase Open( UIDialogData dialog_data, 
                                   System.Action opened = null, System.Action<WindowResponse.Reply> closed = null,
                                   bool localize = true, 
                                   UIAnchor.Side side = UIAnchor.Side.Center, 
                                   PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
    {
        string btn_deny = string.Empty;
        // The deny text is looked up whenever a key is present, even when localize is false.
        if ( !string.IsNullOrEmpty(dialog_data.btn_txt_deny) )
        {
            btn_deny = Localization.Get(dialog_data.btn_txt_deny);
        }

        string context = dialog_data.context;
        string title = dialog_data.title;
        string btn_accept = dialog_data.btn_txt_accept;

        if (localize) {
            context = Localization.Get(context);
            title = Localization.Get(title);
            btn_accept = Localization.Get(btn_accept);
        }

        // The row's alignment replaces the default of Left.
        return Open( dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, dialog_data.alignment, side, panel, open_default );
    }
	
	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static DialogBase Open(
        DialogBase.Type dialog_type,
		string context,
		string title,
		string btn_accept,
		string btn_deny,
		System.Action opened,
		System.Action<WindowResponse.Reply> closed,
		NGUIText.Alignment alignment = NGUIText.Alignment.Left,
		UIAnchor.Side side = UIAnchor.Side.Center,
		PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		// ダイアログ生成
		string path = "Assets/Resources/Prefabs/Interfaces/Common/dialog.prefab";
		// Unlike the other dialogs here, the window name is the fixed "dialog_" with no time
		// suffix.
		DialogBase dialog = WindowBase.Create<DialogBase>( path, panel, side, "dialog_");
		dialog.SetDelegate (opened, closed);
		
		// テキストをセット
		dialog.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
		
		// ダイアログを表示
		if (open_default) { dialog.Open(); }

		// With open_default false the window is returned unopened and the caller must open it.
		return dialog;
	}
}
