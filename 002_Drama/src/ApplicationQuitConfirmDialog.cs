/*
 * Shows a NoYes confirmation dialog with localized quit texts and quits the application when the
 * reply is Accept. The dialog is built through DialogMessage.Open on the UI_SYSTEM panel and
 * opened at once. Afterwards the window's Android back-key delegate sends OnClickClose to the
 * window, with DontRequireReceiver, so pressing back goes through that handler instead of through
 * the quit callback.
 */
using UnityEngine;

public class ApplicationQuitConfirmDialog : MonoBehaviour {

    //*******************************************************************************
    // 確認ダイアログを表示
    //*******************************************************************************
    public static DialogBase Open()
    {
        // ダイアログを表示
        DialogBase dialog = DialogMessage.Open(DialogBase.Type.NoYes,
                                              Localization.Get("APPLICATION_QUIT_CONFIRM"),
                                              Localization.Get("APPLICATION_QUIT_TITLE"),
                                              Localization.Get("DIALOG_BUTTON_YES"),
                                              Localization.Get("DIALOG_BUTTON_NO"),
                                              null,
                                              (WindowResponse.Reply rep) =>
                                              {
                                                  // Yesボタン押したらアプリを終了する
                                                  if (rep == WindowResponse.Reply.Accept)
                                                  {
                                                      // The lambda is passed as the closed callback, so it
                                                      // runs with the stored reply once the window closes,
                                                      // and only Accept quits; Deny or any other reply
                                                      // just lets the dialog go away.
                                                      Application.Quit();
                                                  }
                                              },
                                              NGUIText.Alignment.Left,
                                              UIAnchor.Side.Center,
                                              PANEL_TYPE.UI_SYSTEM,
                                              true);
        // Android backキー設定
        dialog.m_window.AndroidBackKeyDelegate = () => { dialog.m_window.SendMessage("OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver); };

        return dialog;
    }
}
