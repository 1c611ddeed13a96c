/*
 * Shows the usual message dialog plus an extra line made from an item type's icon tag and an
 * amount. The Open overloads follow DialogMessage's chain, from table kind to data row to raw
 * strings, and carry item_type and amount through to the last one. The last overload creates
 * dialog_parameter.prefab, applies callbacks and texts through SetDelegate and SetTexts, then
 * fills textResource with SetResourceText before opening if asked.
 */
using UnityEngine;
using System;

/// <summary>
/// Dialog
/// </summary>
public class DialogPossessResource : DialogBase
{
    public UICustomLabel textResource = null;

    /// <summary>
    /// Puts the 24-size icon tag of item_type into {0} of the DIALOG_RESOURCE_POSSESS text, then
    /// appends a space and the text that SimFunc.GetResourcesStr gives for amount. A template "X
    /// {0}" therefore becomes "X &lt;icon&gt; &lt;amount text&gt;".
    /// </summary>
    public void SetResourceText(int item_type, int amount) {

        string resource = Localization.Get("DIALOG_RESOURCE_POSSESS");
        // Only one format argument is supplied, so a template that uses {1} or higher throws
        // FormatException.
        resource = string.Format( resource, IconTagDef.Get_24( item_type ) );
        resource = resource + " " + SimFunc.GetResourcesStr( amount );
        textResource.SetTagText( resource );
    }

    public static DialogPossessResource Open( DIALOG_KIND kind, 
                                              System.Action opened, System.Action<WindowResponse.Reply> closed,
                                              int item_type, int amount ) {

        // A missing table row returns null instead of a dialog.
        UIDialogData data = DataTableManager.GetData<UIDialogData>((int)kind);
        if (data == null) {
            return null;
        }

        return Open(data, opened, closed, item_type, amount, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
    }

    public static DialogPossessResource Open( UIDialogData dialog_data, 
                                              System.Action opened, System.Action<WindowResponse.Reply> closed,
                                              int item_type, int amount,
                                              bool localize = true, 
                                              UIAnchor.Side side = UIAnchor.Side.Center, 
                                              PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true ) {
        // The deny text is looked up whenever a key is present, regardless of localize.
        string btn_deny = string.Empty;
        if ( !string.IsNullOrEmpty(dialog_data.btn_txt_deny) ) {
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

        return Open( dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, item_type, amount, dialog_data.alignment, side, panel, open_default );
	}
	
	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static DialogPossessResource Open(
        DialogBase.Type dialog_type,
		string context,
		string title,
		string btn_accept,
		string btn_deny,
		System.Action opened,
        System.Action<WindowResponse.Reply> closed,
        int item_type,
        int amount,
		NGUIText.Alignment alignment = NGUIText.Alignment.Left,
		UIAnchor.Side side = UIAnchor.Side.Center,
		PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true) {
        // ダイアログ生成
        string path = "Assets/Resources/Prefabs/Interfaces/Common/dialog_parameter.prefab";
        // The name suffix is the current millisecond (0–999), e.g. "dialog_12".
        DialogPossessResource dialog = WindowBase.Create<DialogPossessResource>(path, panel, side, "dialog_" + DateTime.Now.Millisecond.ToString());
        dialog.SetDelegate(opened, closed);
        
        // テキストをセット
        dialog.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
        // Runs after SetTexts, so the resource line is not part of the size calculation for the
        // message text.
        dialog.SetResourceText(item_type, amount);
        // ダイアログを表示
        if (open_default) { dialog.Open(); }
        
        return dialog;
    }
}
