/*
 * Shows a loading overlay that LoadProgress updates every frame. It reads the download, load and
 * asset-data managers and switches between check, download, load and idle displays. It also
 * estimates the remaining download time and throttles the frame rate to 10 while downloading.
 * BootMain fades it in through EnableFadeTween and hands FadeOut to the scene manager. FadeOut
 * waits for the sim scene, plays the animation and fade backwards, fades the background and
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using SM;
using UnityEngine;

/// <summary>
/// ロード中UI
/// </summary>
public class BootUI : UnityEngine.MonoBehaviour
{
	private const float START_TIME = 5.0f;
	private const float SAMPLE_TIME = 1.0f;

	public Animation m_loading_anime;
	public TweenAlpha m_fade_tween;
	public UIProgressBar m_progress;
	public UILabel m_progress_text;

	public UILabel m_loading_caption;

	public UIEventListener m_cancel;

	public Tips m_tips;
	public GameObject m_bg;

	float m_total_time;
	float m_sample_time;
	float m_start_loaded_size;
	float m_remain_time;


	public static BootUI Instance;
	bool m_fading;

	public void EnableFadeTween()
	{
		// Acts only while the fade tween's value is 0, so calls after the fade has moved do not
		// restart the loop animation.
		if (m_fade_tween.value == 0f)
		{
			m_fade_tween.enabled = true;
			m_tips.enabled = true;
			ButtonClickTextFinder.skipClick = true;

			m_loading_anime[m_loading_anime.clip.name].time = 0;
			m_loading_anime[m_loading_anime.clip.name].speed = 1f;
			m_loading_anime.Play();
		}
	}

	void Awake()
	{
		// Parks the animation on its first frame with speed 0 until EnableFadeTween sets speed 1.
		if ((bool)m_loading_anime)
		{
			m_loading_anime[m_loading_anime.clip.name].time = 0f;
			m_loading_anime[m_loading_anime.clip.name].speed = 0;
			m_loading_anime.Play();
		}

		// Records the size already counted at creation, so the speed estimate uses only what was
		// downloaded while this UI existed.
		m_start_loaded_size = AssetBundleDownload.Instance.GetProgressFileSize();

		m_cancel.gameObject.SetActive(false);
		m_cancel.onClick = CancelDownload;
		if (m_tips)
		{
			m_tips.enabled = false;
			ButtonClickTextFinder.skipClick = false;
		}

		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		LoadProgress();
	}

	void CancelDownload(GameObject go)
	{
		AssetBundleDownload.Instance.Abort();
	}

	void LoadProgress()
	{
		float total_asset = AssetBundleDownload.Instance.TotalSize + AssetBundleLoad.Instance.TotalSize;
		float current_asset = AssetBundleDownload.Instance.GetProgressFileSize() + AssetBundleLoad.Instance.GetProgressFileSize();
		float rate = (float)current_asset / (float)total_asset;

		if (!AssetBundleData.Instance.IsComplete)
		{
			this.m_progress_text.gameObject.SetActive(false);
			this.m_progress.gameObject.SetActive(true);
			rate = AssetBundleData.Instance.Progress;
			this.m_loading_caption.text = Localization.Get("DOWNLOAD_CHECK_PROGRESS");


		}
		else if (AssetBundleDownload.Instance.IsDownload)
		{
			m_sample_time += Time.deltaTime;
			m_total_time += Time.deltaTime;
			// Re-estimates at most about once a second, and only after 5 s of downloading.
			// Example: 10 s elapsed, start size 0, 20 of 100 units done gives 10 / 20 × 80 = 40 s;
			// adding 0.02 per current count (50 gives +1) makes 41 s. Results under 1 s become 1.
			if( m_total_time > START_TIME && m_sample_time > SAMPLE_TIME && current_asset > 0 )
			{
				m_remain_time = (m_total_time / (current_asset - m_start_loaded_size)) * (total_asset - current_asset);

				// 残り時間は多めに見積もる（動きを良くするため
				m_remain_time += 0.02f * AssetBundleDownload.Instance.GetCurrentCount();

				// 最短で残り1秒よこれは動きを良くするため
				if (m_remain_time < 1)
				{
					m_remain_time = 1;
				}

				m_sample_time = 0;
			}

			string s1 = DownloadMain.ConvertFileSize(total_asset);
			string s0 = DownloadMain.ConvertFileSize(current_asset);



			m_progress_text.text = s0 + " / " + s1;

			this.m_progress_text.gameObject.SetActive(true);
			this.m_progress.gameObject.SetActive(true);
			this.m_loading_caption.text = Localization.Get("DOWNLOAD_PROGRESS") + " " +((m_remain_time > 0)?SimFunc.GetTimeString( (int)m_remain_time) : "");
			// Cancel is shown only during an unfinished DownloadMain download that is not a
			// tutorial download.
			if (DownloadMain.Instance != null && !DownloadMain.Instance.isDone && !DownloadMain.Instance.isTutorialDownload)
			{
				this.m_cancel.gameObject.SetActive(true);
			}
			else
			{
				this.m_cancel.gameObject.SetActive(false);
			}
			// FadeOut sets m_fading, so the fade-out keeps running at 60 fps instead of being
			// throttled.
			if( !m_fading )
			{
				Application.targetFrameRate = 10;
			}
		}
		else if (AssetBundleLoad.Instance.IsLoad)
		{
			m_progress_text.text = string.Empty;

			this.m_progress_text.gameObject.SetActive(true);
			this.m_progress.gameObject.SetActive(true);
			this.m_loading_caption.text = Localization.Get("LOAD_PROGRESS");
			this.m_cancel.gameObject.SetActive(false);
			Application.targetFrameRate = 60;
		}
		else
		{
			m_sample_time = 0;
			this.m_progress_text.gameObject.SetActive(false);
			this.m_progress.gameObject.SetActive(false);
			this.m_cancel.gameObject.SetActive(false);
			this.m_loading_caption.text = string.Empty;
			Application.targetFrameRate = 60;
		}

		this.m_progress.value = rate;
	}

	public void FadeOut()
	{
		// Unregisters first, so the fade-out is started only once.
		SceneManager.RemoveLoadedSceneDelegate(this.FadeOut);
		m_fading = true;
		Application.targetFrameRate = 60;

		StartCoroutine(WaitChangeScene());
	}

	System.Collections.IEnumerator WaitChangeScene()
	{
		GameObject scene = null;
		while (scene == null)
		{
			scene = SceneManager.GetSceneObject("sim");
			yield return null;
		}

		SceneObject scene_object = scene.GetComponent<SceneObject>();
		while (!scene_object.IsSceneLoadCompleted())
		{
			yield return null;
		}

		yield return null;

		yield return null;

		m_loading_anime[m_loading_anime.clip.name].time =m_loading_anime.clip.length;
		m_loading_anime[m_loading_anime.clip.name].speed = -1;
		m_loading_anime.Play();

		m_fade_tween.PlayReverse();
		while (m_loading_anime.IsPlaying(m_loading_anime.clip.name) || m_fade_tween.enabled)
		{
			yield return null;
		}

		Application.targetFrameRate = 60;
		m_fade_tween.gameObject.SetActive(false);
		m_tips.gameObject.SetActive(false);
		ButtonClickTextFinder.skipClick = false;

		// Fades the background from 1 to 0 over 0.5 s regardless of time scale; the whole overlay
		// destroys itself when that finishes.
		TweenAlpha ta = TweenAlpha.Begin(m_bg,0.5f,0);
		ta.value = 1f;
		ta.SetStartToCurrentValue();
		ta.ignoreTimeScale = true;
		ta.onFinished.Add(new EventDelegate(() => {
			GameObject.Destroy(this.gameObject);
		}));
	}
}
