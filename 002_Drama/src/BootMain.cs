/*
 * Runs the boot sequence as a chain of steps. Update runs m_proc every frame, and each step either
 * polls a condition and returns, or assigns the next step to m_proc.Func. While a step waits on a
 * callback (download completion, A/B group, policy dialog), it sets Func to null, and that
 * callback installs the next step. A normal boot loads the login scenes, waits for LoginMain, then
 * for base data, then picks a tutorial path or the normal download path from intro_progress. The
 * static only-download flag skips login and goes straight to download and common loading.
 */
using System;
using ServerDataDefine;
using UnityEngine;
using Valletor.Scripts.Trackers;

public class BootMain : SingletonBase<BootMain>
{
	// データDL完了後に次に進むための仕組み
	// 普通のゲーム開始の場合はディスクリートなローダーにキック
	// チュートリアルだったら、そのままのシーケンスで
	Procedure m_proc;
	/// <summary>
	/// Read only in OnSingletonAwake, so OnlyDownload or NormalBoot must be called before the
	/// singleton awakes; WaitLoad resets it to false once an only-download boot finishes.
	/// </summary>
	static bool m_is_only_download = false;
	System.Action m_after_download;

	BootUI m_boot_ui;

	public static bool IsDone;

	public void EnableFadeTween()
	{
		m_boot_ui.EnableFadeTween();
	}

	/// <summary>
	/// Reuses a download scene that is already loaded instead of adding a second one.
	/// m_after_download must be stored before the isDone check, because a download that has already
	/// finished calls DownloadComplete at once, and that reads it. Func is cleared so no step runs
	/// while the download is pending.
	/// </summary>
	private void DownloadStart(System.Action after_download)
	{
		EnableFadeTween();
		
		GameObject download_go;
		if (SceneManager.IsExistScene("download"))
			download_go = SceneManager.GetSceneObject("download");
		else
			download_go = SceneManager.LoadAdditive("download");
		DownloadMain download = download_go.GetComponent<DownloadMain>();
		
		m_after_download = after_download;
		m_proc.Func = null;
		if (download.isDone)
		{
			DownloadComplete();
		}
		else
		{
			download.m_complete_delegate = this.DownloadComplete;
		}
	}

	void DownloadComplete()
	{
		m_proc.Func = m_after_download;
	}


	void Start()
	{
	}

	void Update()
	{
		m_proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
		NetworkContext.rootURL = ServerDef.getSavedRootUrl();
		if (NoahHandler.Instance.enabled)
		{
			NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.BANNER_300_100, 0, 0);
			NoahUnity.Noah.Instance.SetBannerEffect(NoahUnity.Noah.BannerEffect.Type1);
		}

		UIManager.BeginGroup("boot");
		GameObject boot_ui_go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/boot_ui.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		m_boot_ui = boot_ui_go.GetComponent<BootUI>();
		UIManager.EndGroup();

		IsDone = false;
		Loading.SetColor( Color.clear );

		GameWork.Instance.Clear();

		m_proc = new Procedure();
		// The only-download path has no login or base-data steps: userdata loads alongside the
		// download and WaitDownload follows it. The normal path polls WaitLogin while the root
		// URL, URL and login scenes load.
		if (m_is_only_download)
		{
			SceneManager.LoadAdditive("userdata");
			DownloadStart(WaitDownload);
		}
		else
		{
			m_proc.Func = WaitLogin;
			SceneManager.LoadAdditive("get_root_urls");
			SceneManager.LoadAdditive("get_url");
			SceneManager.LoadAdditive("login");
		}
	}
	void CancelDownload(UnityEngine.GameObject go)
	{
		AssetBundleDownload.Instance.Abort();
	}

	protected override void OnSingletonDestroy()
	{

		// BootUI.LoadProgress drops the frame rate to 10 during downloads; this puts it back to 60
		// when the boot object is destroyed.
		Application.targetFrameRate = 60;

		m_proc.Func = null;

		SceneManager.RemoveScene("get_root_urls");
		SceneManager.RemoveScene("get_url");
		SceneManager.RemoveScene("download");
		SceneManager.RemoveScene("userdata");
		SceneManager.RemoveScene("get_url");
		SceneManager.RemoveScene("login");
		SceneManager.RemoveScene("basedata");
		SceneManager.RemoveScene("in_app_purchase_init");

	    if (NoahHandler.Instance != null && NoahHandler.Instance.enabled)
	    {
	        NoahUnity.Noah.Instance.CloseBanner();
	    }
	}

	public static void OnlyDownload()
	{
		m_is_only_download = true;
	}

	public static void NormalBoot()
	{
		m_is_only_download = false;
	}


	/// <summary>
	/// The isDone guard keeps getDeltaDnaAppKey from throwing, because CallbackLogin stores the key
	/// before setting isDone. Func is cleared so that only the tracker's A/B group callback moves
	/// on to WaitForAbGroup.
	/// </summary>
	void WaitLogin()
	{
		if (LoginMain.Instance.isDone)
		{
			m_proc.Func = null;

			ValletorTrackingController.Instance.startDdnaSdk(LoginMain.Instance.getDeltaDnaAppKey());
			ValletorTrackingController.Instance.setAbGroup("gameStarted", WaitForAbGroup);
		}
	}

	/// <summary>
	/// When isKiyakuRenewed is true, progress waits for the PolicyDialog reply before
	/// WaitForBaseData; otherwise it goes straight there.
	/// </summary>
	void WaitForAbGroup()
	{
		SceneManager.LoadAdditive("basedata");
		if (NoahHandler.Instance.enabled)
		{
            NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.BANNER_300_100, 0, 0);
            NoahUnity.Noah.Instance.SetBannerEffect(NoahUnity.Noah.BannerEffect.Type1);
		}

		SceneManager.LoadAdditive("in_app_purchase_init");

		// 規約更新していないとゲーム進行できない
		if (LoginMain.Instance.isKiyakuRenewed)
		{
			m_proc.Func = null;
			m_proc.Func = null;
			// The terms dialog sends the consent on accept and closes only when it succeeds.
			PolicyDialog.Open(null, (WindowResponse.Reply reply) => {
				m_proc.Func = WaitForBaseData;
			});
		}
		else
		{
			m_proc.Func = WaitForBaseData;
		}
	}

	void WaitForBaseData()
	{
		if (BaseDataConnectMain.Instance != null && !BaseDataConnectMain.Instance.IsCompleted)
			return;

		m_proc.Func = null;
		MainSequence();
	}

    /// <summary>
    /// Picks the path from intro_progress. Example: 10 starts the intro tutorial at step 10 at
    /// once. 13 or 14 runs the tutorial download, then userdata and the full download through
    /// StartTutorialAfterInputNameDownload. 15 or more sets the ingame progress and goes through
    /// the tutorial download to StartNormalDownload.
    /// </summary>
    void MainSequence()
    {
        if (LoginMain.Instance.tutorialData.intro_progress < 15)
        {
            //10枚目ガチャ後からのチュートリアル
            if (LoginMain.Instance.tutorialData.intro_progress > 12)
            {
                GameObject go = SceneManager.LoadAdditive("download_tutorial");
                DownloadMain m = go.GetComponent<DownloadMain>();
                m_proc.Func = null;
                // Func was cleared just above, so only this callback installs the next step, after
                // destroying the download_tutorial object.
                m.m_complete_delegate = () =>
                {
                    UnityEngine.GameObject.Destroy(go);

                    SceneManager.LoadAdditive("userdata");
                    m_proc.Func = StartTutorialAfterInputNameDownload;
                };
            }
            //チュートリアル途中からはじめる処理
            else
            {
                TutorialManager.SetProgress_Ingame(0);
                int prog = LoginMain.Instance.tutorialData.intro_progress;
                TutorialManager.BeginTutorial_Intro(prog,LoginMain.Instance.tutorialData.tutorial_gacha_hero_data);

                m_proc.Func = WaitTutorial;
            }
        }
        else
        {
            TutorialManager.SetProgress_Ingame(LoginMain.Instance.tutorialData.ingame_progress);
            SceneManager.LoadAdditive("userdata");

            m_boot_ui.EnableFadeTween();
            GameObject go = SceneManager.LoadAdditive("download_tutorial");
            DownloadMain m = go.GetComponent<DownloadMain>();
            m_proc.Func = null;
            m.m_complete_delegate = () =>
            {
                UnityEngine.GameObject.Destroy(go);
                m_proc.Func = this.StartNormalDownload;
            };
        }
    }

	void StartTutorialAfterInputNameDownload()
	{
		DownloadStart(WaitTutorialAfterInputName);
	}

	void StartNormalDownload()
	{
		DownloadStart(WaitDownload);
	}

	void WaitTutorialAfterInputName()
	{
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad)
			return;

		if (UserDataConnectMain.Instance != null && !UserDataConnectMain.Instance.IsCompleted)
			return;

		// ロード開始
		AssetBundleManager.Load("common_load", null);
		DataTableManager.LoadCommonLoad();
		m_proc.Func = WaitTutorialCommonLoad;
	}

	void WaitTutorialCommonLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad || DataTableManager.IsLoading())
		{
			return;
		}

		// ロード完了
		CriAtomWrapper.InitializeACF();
		SeManager.Initialize();
		BgmManager.Initialize();
		LocalizationManager.LoadAssetBundle();

		TutorialManager.SetProgress_Ingame(0);
		int t_intro_state = LoginMain.Instance.tutorialData.intro_progress;
		// Progress 13 resumes at 14, so both 13 and 14 start the intro at step 14.
		if (t_intro_state == 13)
		{
			t_intro_state++;
		}

		TutorialManager.BeginTutorial_Intro(t_intro_state, LoginMain.Instance.tutorialData.tutorial_gacha_hero_data);

		m_boot_ui.EnableFadeTween();

		m_proc.Func = WaitTutorial;
	}

	/// <summary>
	/// Once any asset download or load starts, control moves to WaitTutorialDownload, whose body is
	/// empty, so this sequence stops stepping from then on.
	/// </summary>
	void WaitTutorial()
	{
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad)
		{
			m_proc.Func = WaitTutorialDownload;
		}
	}

	void WaitTutorialDownload()
	{

	}

	void WaitDownload()
	{
		if (AssetBundleDownload.Instance != null && AssetBundleDownload.Instance.IsDownload)
			return;

		if (AssetBundleLoad.Instance != null && AssetBundleLoad.Instance.IsLoad)
			return;

		if (UserDataConnectMain.Instance != null && !UserDataConnectMain.Instance.IsCompleted)
			return;

		if (DownloadMain.Instance != null && !DownloadMain.Instance.isDone)
			return;
		// ロード開始
		AssetBundleManager.Load("common_load", null);
		DataTableManager.LoadCommonLoad();
		m_proc.Func = WaitLoad;
	}

	void WaitLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad || DataTableManager.IsLoading())
		{
			return;
		}

		// ロード完了
		CriAtomWrapper.InitializeACF();
		SeManager.Initialize();
		BgmManager.Initialize();
		LocalizationManager.LoadAssetBundle();

		// An only-download boot ends here with IsDone and resets the flag so the next boot is
		// normal; a normal boot goes on to the sim scene.
		if (!m_is_only_download)
		{
			m_proc.Func = WaitSimLoad;
		}
		else
		{
			m_is_only_download = false;
			IsDone = true;
			m_proc.Func = null;
		}
	}

	void WaitSimLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload)
			return;

		if (AssetBundleLoad.Instance.IsLoad)
			return;

		UIManager.Unmanage("boot_ui");

		SceneManager.ChangeScene(
			"sim",
			SceneManager.Type.Object,
			false,
			true,
			false
		);
		SceneManager.SetLoadedSceneDelegate(m_boot_ui.FadeOut);

		IsDone = true;
		m_proc.Func = null;
	}
}
