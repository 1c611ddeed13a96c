/*
 * Shows a dialog with an extra check box and forwards each change of the check box to a callback
 * from the caller, as an Action<bool>. The data-row overload localizes its texts and passes them
 * to the string overload. The string overload creates the checkbox_dialog prefab, stores the open
 * and close callbacks, lays out texts through DialogBase.SetTexts, and opens the window if asked.
 * Only after that does it set the check box label, subscribe OnChangeCheckBox and store the
 * callback, so no change fired while opening reaches the caller.
 */
using UnityEngine;
using System;

/// <summary>
/// Dialog
/// </summary>
public class CheckBoxDialog : DialogBase
{
    /// <summary>
    /// Both references are used by the string Open overload, which writes the label text and
    /// subscribes to the toggle's onChange; they must be set on the prefab instance.
    /// </summary>
    public UIToggle m_check_box;
    public UILabel m_check_box_label;

    // Event.
    private System.Action<bool> m_check_box_changed = null;
    //***********************************************************************
    // チェックボックス付きダイアログを表示
    //***********************************************************************
    public static CheckBoxDialog Open( UIDialogData dialog_data,
                                     System.Action opened, System.Action<WindowResponse.Reply> closed,
                                     System.Action<bool> checkbox_changed,
                                     string checkbox_label,
                                     bool localize = true, 
                                     UIAnchor.Side side = UIAnchor.Side.Center, 
                                     PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
    {
        string btn_deny = string.Empty;
        string context = dialog_data.context;
        string title = dialog_data.title;
        string btn_accept = dialog_data.btn_txt_accept;

        // Only context, title and accept text follow the localize flag; the deny text is always
        // looked up when present, so with localize false it still has to be a localization key.
        if (localize) {
            context = Localization.Get(context);
            title = Localization.Get(title);
            btn_accept = Localization.Get(btn_accept);
        }
        // When the row has no deny key, btn_deny stays string.Empty instead of being looked up.
        if ( !string.IsNullOrEmpty(dialog_data.btn_txt_deny) )
        {
            btn_deny = Localization.Get(dialog_data.btn_txt_deny);
        }
        return Open( dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, checkbox_changed, checkbox_label, dialog_data.alignment, side, panel, open_default );
    }
    
    // チェックボックスチェンジ
    private void OnChangeCheckBox()
    {
        // Reads the toggle's value at event time; it does nothing until Open has stored the
        // callback.
        if( m_check_box_changed != null ) { m_check_box_changed(m_check_box.value); }
    }
    
    /// <summary>
    /// ダイアログを開く
    /// </summary>
    public static CheckBoxDialog Open(
		DialogBase.Type dialog_type,
		string context,
		string title,
		string btn_accept,
		string btn_deny,
		System.Action opened,
		System.Action<WindowResponse.Reply> closed,
        System.Action<bool> checkbox_changed,
        string checkbox_label,
		NGUIText.Alignment alignment = NGUIText.Alignment.Center,
		UIAnchor.Side side = UIAnchor.Side.Center,
		PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true) {
        // ダイアログ生成
        string path = "Assets/Resources/Prefabs/Interfaces/Common/checkbox_dialog.prefab";
        // The name suffix is the millisecond part of the current time, a value from 0 to 999, e.g.
        // "dialog_437", so names differ between most calls but are not guaranteed distinct.
        CheckBoxDialog dialog = WindowBase.Create<CheckBoxDialog>(path, panel, side, "dialog_" + DateTime.Now.Millisecond.ToString());
        // A null callback leaves whatever handler the response already holds instead of clearing
        // it.
        if (opened != null) { dialog.m_response.eventOpend = opened; }
        if (closed != null) { dialog.m_response.eventClosed = closed; }
        // テキストをセット
        dialog.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);

        // ダイアログを表示
        if (open_default) { dialog.Open(); }

        // Checkbox.
        dialog.m_check_box_label.text = checkbox_label;
        EventDelegate.Add(dialog.m_check_box.onChange, new EventDelegate.Callback(dialog.OnChangeCheckBox));
        dialog.m_check_box_changed = checkbox_changed;
        
        return dialog;
    }
}
