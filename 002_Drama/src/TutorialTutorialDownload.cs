using System;
using UnityEngine;

/// <summary>
/// Intro phase that makes the game playable before the first drama: downloads the tutorial
/// archive (the "download_tutorial" scene), then the rest of the contents (the "download" scene),
/// loads the common bundle and tables and starts sound and localization, as the boot does for a
/// returning player.
/// </summary>
public class TutorialTutorialDownload : TutorialPhaseBase
{
	private Procedure m_proc = new Procedure();

	private GameObject m_tutorial_download;

	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.TutorialDownload; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }

	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);

		m_proc.Func = StartTutorialDownload;
	}

	public override void Update()
	{
		m_proc.Execute();

		base.Update();
	}

	private void StartTutorialDownload()
	{
		m_tutorial_download = SceneManager.LoadAdditive("download_tutorial");
		DownloadMain download = m_tutorial_download.GetComponent<DownloadMain>();

		// Nothing steps until the download reports back.
		m_proc.Func = null;
		download.m_complete_delegate = OnTutorialDownloaded;
	}

	private void OnTutorialDownloaded()
	{
		UnityEngine.Object.Destroy(m_tutorial_download);
		m_tutorial_download = null;

		m_proc.Func = StartDownload;
	}

	private void StartDownload()
	{
		GameObject download_go;
		if (SceneManager.IsExistScene("download"))
		{
			download_go = SceneManager.GetSceneObject("download");
		}
		else
		{
			download_go = SceneManager.LoadAdditive("download");
		}
		DownloadMain download = download_go.GetComponent<DownloadMain>();

		// A download scene that already finished would never call back.
		if (download.isDone)
		{
			m_proc.Func = WaitDownload;
		}
		else
		{
			m_proc.Func = null;
			download.m_complete_delegate = OnDownloaded;
		}
	}

	private void OnDownloaded()
	{
		m_proc.Func = WaitDownload;
	}

	private void WaitDownload()
	{
		if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad)
		{
			return;
		}

		// ロード開始
		AssetBundleManager.Load("common_load", null);
		DataTableManager.LoadCommonLoad();
		m_proc.Func = WaitCommonLoad;
	}

	private void WaitCommonLoad()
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

		m_proc.Func = null;
		End();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_proc.Func = null;
	}

	public override void OnReboot()
	{
		base.OnReboot();
		m_proc.Func = null;
		if (m_tutorial_download != null)
		{
			UnityEngine.Object.Destroy(m_tutorial_download);
			m_tutorial_download = null;
		}
	}
}
