/*
 * Cycles through a list of banners from base data, sliding each new image in over the current one,
 * and opens the banner's link on tap. A Procedure runs one step per Update, in this order:
 * GetBanner, WaitBanner, SetBanner, WaitAnimation, WaitTimer, then back to GetBanner for the next
 * index. Downloaded textures are cached by index and destroyed with the component. Holding a press
 * pauses the timer.
 */
using UnityEngine;

public class RotationBanner : MonoBehaviour
{
	[SerializeField]
	protected UITexture m_texture;
	[SerializeField]
	protected UITexture m_texture_tmp;
	[SerializeField]
	protected GameObject m_tmp_object;
	[SerializeField]
	protected Animation m_animation;
	[SerializeField]
	protected UIEventListener m_event;
	[SerializeField]
	protected BoxCollider m_collider;

	private SvRotationBanner[] m_banner_list = null;
	private float m_timer = 0f;
	private int m_index = 0;
	private WWW m_www = null;
	private bool m_pause = false;
	/// <summary>
	/// One slot per banner, filled on first download and reused on later rounds.
	/// </summary>
	private Texture2D[] m_textures = null;

	private Procedure m_proc = new Procedure();

	void Start()
	{
		// An empty list hides the whole object. Start then returns before any state is set up, so
		// Update is never given a step to run.
		m_banner_list = BaseDataManager.GetRotationBanner(1).ToArray();
		
		if( m_banner_list == null || m_banner_list.Length == 0 ) {
			gameObject.SetActive(false);
			return;
		}
		m_textures = new Texture2D[m_banner_list.Length];
		m_tmp_object.SetActive(false);
		m_event.onPress		= OnPressBanner;
		m_event.onClick		= OnClickBanner;
		
		// The first banner is fetched on the first Update, not during Start.
		m_proc.Func = GetBanner;
	}
	void Update()
	{
		m_proc.Execute();
	}
	void OnDestroy()
	{
		if( m_textures != null ) {
			foreach(Texture2D texture in m_textures) {
				if( texture != null )
					Destroy(texture);
			}
		}
	}

	private void GetBanner()
	{
		// 公開前・終了後は表示しないためタイマーだけ進行させる
		if( m_banner_list[m_index].start_time != 0 && TimeUtil.Now < TimeUtil.GetDateTime(m_banner_list[m_index].start_time)
		||	m_banner_list[m_index].end_time != 0 && TimeUtil.GetDateTime(m_banner_list[m_index].end_time) < TimeUtil.Now
		) {
			// 時間になってなければ何もしない
			m_timer = m_banner_list[m_index].timer;
			m_proc.Func = WaitTimer;
			return;
		}

		/// コールバックが呼び出される前に順番が回ってくるかもしれないため判定
		m_collider.enabled = false;
		if( m_textures[m_index] == null ) {
			// The image URL is the banner asset base plus the file name with .png added.
			m_www = new WWW(NetworkContext.bannerAssetURL + m_banner_list[m_index].banner_file_name + ".png");
			m_proc.Func = WaitBanner;
		}
		else {
			m_proc.Func = SetBanner;
		}
	}
	private void WaitBanner()
	{
		if( m_www.isDone ) {
			if( m_www.error == null ) {
				// A successful download is cached so later rounds go straight to SetBanner.
				m_textures[m_index] = m_www.textureNonReadable;
				m_www.Dispose();
				m_proc.Func = SetBanner;
			}
			else {
				// On an error, the slide-in plays with whatever the cache holds for this index.
				// The slot stays empty, so the next round tries the download again.
				SetBanner();
				m_timer = 0f;
			}
		}
	}

	private void SetBanner()
	{
		// The new image goes on the overlay, and the main texture is swapped only after the
		// animation ends.
		m_texture_tmp.mainTexture = m_textures[m_index];

		// テンポラリーをActiveにしてアニメーション
		m_tmp_object.SetActive(true);
		// Rewinding before Play makes each slide-in start from the beginning, even if the last one
		// was cut short.
		m_animation[m_animation.clip.name].time = 0;					// 最初に戻す
		m_animation.Play();
		m_proc.Func = WaitAnimation;
	}
	private void WaitAnimation()
	{
		if( !m_animation.isPlaying ) {
			// テクスチャ入れ替え
			m_texture.mainTexture = m_texture_tmp.mainTexture;
			
			// Hiding the overlay is done after the swap, so the visible image does not flicker
			// back.
			m_tmp_object.SetActive(false);
			m_timer = 0f;
			m_collider.enabled = true;	// 読み込み中にはタップ回避
			m_proc.Func = WaitTimer;
		}
	}
	private void WaitTimer()
	{
		// Paused while the banner is held down, and the timer keeps its progress until release.
		if( m_pause ) {
			return ;
		}
		m_timer += Time.deltaTime;
		if( m_timer > m_banner_list[m_index].timer) {
			++m_index;
			// Wraps to the first banner after the last.
			m_index %= m_banner_list.Length;
			m_proc.Func = GetBanner;
		}
	}
	private void OnPressBanner(GameObject go, bool b)
	{
		// The press flag is true on press and false on release, so it pauses the rotation only
		// while the finger is down.
		m_pause = b;
	}
	private void OnClickBanner(GameObject go)
	{
		// Uses the current index, which is why taps are blocked while the next banner loads.
		InfoWindow.Open(null, NetworkContext.bannerWebURL + m_banner_list[m_index].action_url);
	}
}
