/*
 * Fades a UIRect's alpha in or out with a coroutine, keeps a four-value state, and raises
 * eventFadeEnd when a fade finishes. Awake gets the rect, adds a no-op handler and calls Init,
 * which sets the state from the current alpha. StartFade stops any running fade and starts a new
 * one from the current alpha. Fade uses unscaled time, so it still runs when the time scale is 0.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// NGUIの表示・非表示フェードをさせるスクリプト
/// </summary>
[RequireComponent(typeof(UIRect))]
public class UIComponentFader : MonoBehaviour
{
	#region enum
	public enum DIRECTION
	{
		IN,
		OUT
	}
	
	public enum STATE
	{
		FADING_IN,
		IN,
		FADING_OUT,
		OUT,
	}
	#endregion
	
    #region SerializeField
	[SerializeField] private float	m_FadeSec		= 0.5f;
    #endregion
    
    #region private member
	private UIRect		m_rect;
	private float		m_timer;
	private float		m_elapsed_sec;
    private STATE		m_state = STATE.OUT;
    #endregion
    
    #region public property
	public event System.Action<DIRECTION> eventFadeEnd;
	
	public bool IsFading
	{
		get { return ( CurrentState == STATE.FADING_IN || CurrentState == STATE.FADING_OUT); }
	}

	public STATE CurrentState
	{
		get { return m_state; }
	}
    #endregion
    
    #region private method
    void Awake()
    {
    	m_rect = GetComponent<UIRect>();
		// With this handler attached, eventFadeEnd is never null when Fade raises it, even when
		// nobody has subscribed.
		eventFadeEnd += delegate(DIRECTION dir) {
			// 何もしないように
		};
    	if(m_rect == null)
			DestroyObject(this);

		Init();
    }
    #endregion
    
    #region public method
    /// <summary>
	/// アルファを 0~1 で設定する
	/// </summary>
	public void SetAlpha(float alpha)
	{
		m_rect.alpha = alpha;
	}

	/// <summary>
	/// 開始時にシーンに置いてあった場合に, 必要な処理
	/// </summary>
	public void Init()
	{
		if(m_rect == null)
			return;

		// Only an alpha of exactly 0 counts as OUT; any other value is snapped to 1 and counts as
		// IN.
		if(m_rect.alpha == 0)
		{
			m_state = STATE.OUT;
		}
		else
		{
			m_rect.alpha = 1;
			m_state = STATE.IN;
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
    public void StartFade(DIRECTION dir)
    {
		StartFade(dir, m_FadeSec);
    }

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="seconds">Seconds.</param>
    public void StartFade(DIRECTION dir, float seconds)
    {
    	m_timer	= seconds;
		// On an inactive object only the duration is stored; no fade starts and the state does not
		// change.
		if(gameObject.activeSelf)
		{
			StopAllCoroutines();
			StartCoroutine(Fade(dir));
		}
    }

	/// <summary>
	/// フェード処理
	/// </summary>
    private IEnumerator Fade(DIRECTION dir)
    {
    	m_elapsed_sec = 0.0f;

    	float add_alpha = 0.0f;
    	float start_alpha = m_rect.alpha;
    	if(dir == DIRECTION.IN)
    	{
    		// Rate in alpha per second. Example: a fade in from 0.25 over 0.5 s gives 1.5 per
    		// second, so after 0.2 s the alpha is 0.55.
    		add_alpha = (1f - start_alpha) / m_timer;
    		m_state = STATE.FADING_IN;
    	}
    	else
    	{
    		add_alpha = (0f - start_alpha) / m_timer;
    		m_state = STATE.FADING_OUT;
    	}
        // With a duration of zero or less the loop never runs, so the alpha stays as it was while
        // the state still ends as IN or OUT.
        while(m_elapsed_sec < m_timer)
        {
    		m_elapsed_sec += Time.unscaledDeltaTime;
            float alpha = start_alpha + add_alpha * m_elapsed_sec;
            // The last step passes m_timer, and the clamp makes the alpha land exactly on 1 or 0.
            alpha = Mathf.Clamp(alpha, 0, 1);
			m_rect.alpha = alpha;
			yield return null;
		}

		if(dir == DIRECTION.IN)
			m_state = STATE.IN;
		else
    		m_state = STATE.OUT;
		
		eventFadeEnd(dir);
		yield break;
	}
    #endregion
}
