/*
 * Singleton that drives the asset bundle download as a state machine. Update runs m_Proc.Func
 * every frame, and each step or callback replaces Func with the next step. Awake handles a
 * one-time URL scheme pref that can force a cache delete, keeps the screen awake, and begins at
 * InitDownloadText. From there the flow goes through the bundle info refresh and the contents
 * status check to InitDownloadContents. That step decides from its flags and prefs whether to
 * confirm, start or cancel. The flow ends in DownloadComplete, which sets isDone and calls
 * m_complete_delegate. The Wait steps and DownloadError are empty idle states that wait for
 * callbacks or dialogs to move the state on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
public class DownloadMain : SingletonBase<DownloadMain>
{
	private const float RETRY_TIMER = 5.0f;
    /// <summary>
    /// Byte-per-second values passed to DownloadMin to estimate the minutes shown in the
    /// confirmation dialogs.
    /// </summary>
    private const long SPEED_WIFI = 10 * 1024 * 1024;
    private const long SPEED_3G = 3 * 1024 * 1024;

    bool m_Done = false;
    bool m_retry = false;
    public bool isDone { get { return m_Done; } }
	public string[] download_tag;
    public bool m_is_tutorial_download = false;
    public bool m_call_from_option = false;
    public bool m_ignore_check_status = false;

    bool m_temp_no_more = false;

    /// <summary>
    /// Holds the start time of the info refresh, and after CallbackCompleteAssetBundle holds the
    /// elapsed seconds instead.
    /// </summary>
    public static float minDownloadTime = 0;

    Procedure m_Proc = new Procedure();
	ConnectBase m_Connector = new ConnectBase();

    /// <summary>
    /// Static, so it outlives the instance. It is set from the URL scheme pref and cleared once the
    /// bundle folder has been deleted.
    /// </summary>
    public static bool forceDelete = false;

    public bool isTutorialDownload { get { return m_is_tutorial_download; } }


    void Start()
    {

    }
    void Update()
    {
        m_Proc.Execute();
    }


    public System.Action m_complete_delegate;
    public System.Action m_start_delegate;
    int m_sleep_timeout;
    protected override void OnSingletonAwake()
	{
        // The scheme pref is deleted right after it is read, so a cache-clear request acts only
        // once. Only an exact CACHE_CLEAR remainder after the prefix sets forceDelete.
        string scheme = PlayerPrefs.GetString("URL_SCHEME");
        string dl_cache_url_scheme = "sen-no-kaizoku.util://";//最後はAndroidManifest.xmlに設定されているものと一致させること
        if (scheme.StartsWith(dl_cache_url_scheme))
        {
            string param = scheme.Replace(dl_cache_url_scheme, string.Empty);
            if (param == "CACHE_CLEAR")
            {
                forceDelete = true;
            }
        }
        PlayerPrefs.DeleteKey("URL_SCHEME");

        // The previous sleep timeout is kept so OnSingletonDestroy can restore it after the
        // download.
        m_sleep_timeout = Screen.sleepTimeout;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        m_Proc.Func = new System.Action(InitDownloadText);
	}

	protected override void OnSingletonDestroy()
	{
        Screen.sleepTimeout = m_sleep_timeout;
		m_Proc	= null;
		if (m_Connector != null && m_Connector.IsConnecting) m_Connector.Abort();
		m_Connector	= null;
    }

	/// <summary>
	/// Coroutine that waits the given number of seconds and then makes func the next step.
	/// </summary>
	IEnumerator ChangeFuncTimer(System.Action func, float wait)
	{
		yield return new WaitForSeconds(wait);
		m_Proc.Func = func;
	}

    void CallbackCompleteAssetBundle()
    {
        // Elapsed time of the info refresh; for example, a start at 3.0 s and a finish at 5.5 s
        // gives 2.5.
        minDownloadTime = Time.time - minDownloadTime;
        m_Proc.Func = new System.Action(CheckContentsStatus);
    }

    void CallbackErrorAssetBundle(System.Exception exception)
    {
        m_Proc.Func = new System.Action(DownloadError);
        IOException io = exception as IOException;
        AssetBundleDownloadException ex = exception as AssetBundleDownloadException;
        // File I/O failures, as a raw IOException or with the FILEIO code, get a dialog with no
        // retry action. Other errors get a Retry button that restarts from InitDownloadText.
        if (io != null || (ex != null && ex.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO))
        {//予期せぬエラー
            if (io != null)
                exception = new AssetBundleDownloadException(io.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
            NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.DLMAIN_TEXT, exception, null, null);
        }
        else
        {
            NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.DLMAIN_TEXT, exception, () => { m_Proc.Func = new System.Action(InitDownloadText); }, Localization.Get("ERROR_BUTTON_RETRY"));
        }
    }


    void InitDownloadText()
    {
        // Calls from the options menu skip the info refresh and go to the status check;
        // m_ignore_check_status skips both and goes straight to InitDownloadContents.
        if (m_call_from_option)
        {
            m_Proc.Func = new System.Action(CheckContentsStatus);
        }
        else if (m_ignore_check_status)
        {
            m_Proc.Func = new System.Action(InitDownloadContents);
        }
        else
        {
            // A forced delete also resets DOWNLOAD_CONFIRM_NO_MORE to 0, so the download
            // confirmation dialog is shown again.
            AssetBundleData.Instance.Clear();
            if (forceDelete)
            {//強制削除
                AssetBundleData.Instance.DeleteFolder();
                PlayerPrefs.SetInt("DOWNLOAD_CONFIRM_NO_MORE", 0);
                forceDelete = false;
            }
            minDownloadTime = Time.time;//情報更新の時間計測
            AssetBundleData.Instance.StartSequence(new System.Action(CallbackCompleteAssetBundle), new System.Action<System.Exception>(CallbackErrorAssetBundle));
            // Idle step; the completion or error callback passed to StartSequence sets the next
            // step.
            m_Proc.Func = new System.Action(WaitDownloadText);
        }
    }
    void WaitDownloadText()
    {
    }

    void CheckContentsStatus()
    {
        // Null entries are skipped; each remaining entry updates its own state before the download
        // list is built.
        foreach (var data in ABD.Data)
        {
            if (data == null) continue;

            data.CheckState();
        }
        m_Proc.Func = new System.Action(InitDownloadContents);
    }

	/// <summary>
	/// Uses binary units; for example, 1,572,864 bytes is 1.5 × 1,048,576, giving "1.5MB", and 512
	/// gives "0.5KB".
	/// </summary>
	static public string ConvertFileSize(float size)
	{
		string num_str = string.Empty;
		const float GB_SIZE = 1024f * 1024f * 1024f;
		const float MB_SIZE = 1024f * 1024f;
		const float KB_SIZE = 1024f;
		if (size >= GB_SIZE)
		{
			float GB = size / GB_SIZE;
			num_str	= GB.ToString("0.0") + "GB";
		}
		else if (size >= MB_SIZE)
		{
			float MB = size / MB_SIZE;
			num_str	= MB.ToString("0.0") + "MB";
		}
		else
		{
			num_str = (size / KB_SIZE).ToString("0.0") + "KB";
		}
		return num_str;
	}
    static public int DownloadMin(long size, long bps)
    {
        // Integer division truncates, and the +1 keeps the estimate at least 1. For example,
        // 104,857,600 bytes at 10,485,760 gives 104,857,600 / 1,048,576 = 100, then 100 / 60 = 1,
        // then +1 = 2.
        return (int)(size / (bps / 10) / 60) + 1;
    }


    void InitDownloadContents()
	{
		// Every tag is added again each time this step runs.
		for (int i = 0; i < download_tag.Length; ++i)
		{
			AssetBundleDownload.Instance.AddDownloadTag(download_tag[i]);
		}
		if (AssetBundleDownload.Instance.IsDownloadData)
		{
            // A retry starts the download at once without asking for confirmation again.
            if (m_retry)
            {//リトライの場合
                StartDownload();
            }
            else
            {
                long downloadSize = AssetBundleDownload.Instance.TotalSize;
                // Tutorial and options downloads always confirm. Otherwise the checkbox dialog
                // appears only while DOWNLOAD_CONFIRM_NO_MORE is 0, and once it is set the
                // download is cancelled without asking.
                if (m_is_tutorial_download)
                {
                    StartConfirm(downloadSize);//強制チュートリアルダウンロード
                }
                else if (m_call_from_option)
                {
                    StartConfirm(downloadSize);//強制再ダウンロード
                }
                else if (PlayerPrefs.GetInt("DOWNLOAD_CONFIRM_NO_MORE", 0) == 0)
                {
                    string download_conf = String.Format(Localization.Get("DOWNLOAD_CONFIRM"), ConvertFileSize(downloadSize), DownloadMin(downloadSize, SPEED_WIFI), DownloadMin(downloadSize, SPEED_3G));
                    UIDialogData data = new UIDialogData(Localization.Get("DOWNLOAD_CONFIRM_CAPTION"), download_conf, DialogBase.Type.NoYes, Localization.Get("DOWNLOAD_LATER"), Localization.Get("DOWNLOAD_START_NOW"));
	                CheckBoxDialog dialog = CheckBoxDialog.Open(data,
                                                null,
                                                (rep) =>
                                                {
                                                    // Both OK and Cancel replies cancel the download;
                                                    // any other reply starts it.
                                                    if (rep == WindowResponse.Reply.OK || rep == WindowResponse.Reply.Cancel)
                                                    {
                                                        DownloadCancel();
                                                    }
                                                    else
                                                    {
                                                        StartDownload();
                                                    }

                                                },
                                                (b) =>
                                                {

                                                    // The checkbox state is saved at once, so ticking it
                                                    // stops this dialog from appearing on later runs.
                                                    PlayerPrefs.SetInt("DOWNLOAD_CONFIRM_NO_MORE", b ? 1 : 0);
                                                },
                                                Localization.Get("DOWNLOAD_START_NO_MORE"),
                                                false,
                                                UIAnchor.Side.Center,
                                                PANEL_TYPE.UI_DIALOG,
                                                true);
                    // The Android back key sends the same OnClickClose message as the window's
                    // close control.
                    dialog.m_window.AndroidBackKeyDelegate = () =>
                    {
                        dialog.m_window.SendMessage("OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver);
                    };
                }
                
                else
                {//no confirm
                    DownloadCancel();
                    // Returning here keeps the DownloadComplete step set by DownloadCancel from
                    // being replaced by the wait step below.
                    return;
                }
            }
            m_retry = false;

			// The dialog callbacks or the download callback move the state on from here.
			m_Proc.Func = new System.Action(WaitDownloadContents);
		}
        else if (m_call_from_option)
        {//オプションからダウンロードしに来たのにデータなかった時
            // An options-menu request with nothing to download shows an OK dialog, and its reply
            // cancels, which ends in DownloadComplete.
            string no_data = Localization.Get("DOWNLOAD_NO_DATA");

            UIDialogData dialog_data = new UIDialogData(Localization.Get("DOWNLOAD_CONFIRM_CAPTION"), no_data, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), string.Empty);

            DialogMessage.Open(dialog_data,
                                        null,
                                        (rep) =>
                                        {
                                            DownloadCancel();
                                        },
                                        false,
                                        UIAnchor.Side.Center,
                                        PANEL_TYPE.UI_DIALOG,
                                        true);
            m_Proc.Func = new System.Action(WaitDownloadContents);
        }
		else
		{
			DownloadCancel();
		}
	}
    void DownloadCancel()
    {
        // The start delegate is called on cancel too, so the caller is notified whether or not a
        // download actually runs.
        AssetBundleDownload.Instance.ClearDownload();//ダウンロードキャンセル
        if (m_start_delegate != null)
        {
            m_start_delegate();
        }
        m_Proc.Func = new System.Action(DownloadComplete);
    }
    void StartConfirm(long size)
    {
        string download_confirm_format = Localization.Get("DOWNLOAD_CONFIRM_START");
        string download_confirm = String.Format(download_confirm_format, ConvertFileSize(size), DownloadMin(size, SPEED_WIFI), DownloadMin(size, SPEED_3G));

        // The tutorial download uses a one-button Confirm dialog, so it cannot be declined; other
        // downloads get a No/Yes choice.
        UIDialogData data = new UIDialogData(Localization.Get("DOWNLOAD_CONFIRM_CAPTION"), download_confirm, m_is_tutorial_download ? DialogBase.Type.Confirm : DialogBase.Type.NoYes, Localization.Get("DOWNLOAD_START"), Localization.Get("DOWNLOAD_LATER"));

        DialogBase dialog = DialogMessage.Open(data,
                            null,
                            (rep) =>
                            {
                                if (rep == WindowResponse.Reply.OK)
                                {
                                    StartDownload();
                                }
                                else
                                {
                                    DownloadCancel();
                                }

                            },
                            false,
                            UIAnchor.Side.Center,
                            PANEL_TYPE.UI_DIALOG,
                            true);
        if (m_is_tutorial_download)
        {
            // Nor does the window's close (x) button cancel it: the boot needs this content.
            dialog.m_window.EnableCloseButton = false;
            // Back on Android opens the quit confirmation rather than dismissing the dialog.
            dialog.m_window.AndroidBackKeyDelegate = () =>
            {
                ApplicationQuitConfirmDialog.Open();
            };
        }
    }
    void StartDownload()
    {
        AssetBundleDownload.Instance.DownloadStart(CallbackDownload, false, true);
        if (m_start_delegate != null)
        {
            m_start_delegate();
        }

    }
    void CallbackDownload(System.Exception exception)
    {
        if (exception == null)
        {
            m_Proc.Func = new System.Action(DownloadComplete);
        }
        else
        {
            m_Proc.Func = new System.Action(DownloadError);

            AssetBundleDownloadException ex = exception as AssetBundleDownloadException;
            IOException ioException = exception as IOException;

            // Errors are split the same way as in CallbackErrorAssetBundle. Non-I/O errors are
            // marked retry, and the Retry button calls RetryDownload with this same callback, so
            // the result comes back here.
            if (ioException != null || (ex != null && ex.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO))
            {//予期せぬエラー
                if (ioException != null)
                    exception = new AssetBundleDownloadException(ioException.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
                NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, null, null);
            }
            else
            {
                if (ex != null)
                    ex.retry = true;
                NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, () => { AssetBundleDownload.Instance.RetryDownload(CallbackDownload); }, Localization.Get("ERROR_BUTTON_RETRY"));
            }
        }
    }

    void WaitDownloadContents()
	{
	}

	void DownloadComplete()
	{
        // isDone is set before the delegate runs, and clearing Func stops the procedure from
        // running any further steps.
        m_Done = true;
        m_Proc.Func = null;
        if (m_complete_delegate != null)
        {
            m_complete_delegate();
        }
	}

	void DownloadError()
	{
	}
}
