/*
 * Fades a full-screen sprite toward a target color and enables its collider along with it whenever
 * the color is visible. Start locks the back key and runs a coroutine on the singleton instance.
 * The coroutine waits for the delay, then either snaps to the color or sets up a linear step.
 * Update advances that step each frame until the time is up. When the fade ends, the back key is
 * unlocked and the done delegate runs. All state is static and shared by every call.
 */
#region using 
using System;
using System.Collections;
using UnityEngine;
#endregion

public class Fade : SingletonBase<Fade>
{
  private static UISprite m_Sprite = null;
  private static BoxCollider m_Collider = null;
  private static Color m_StartColor = Color.clear;
  private static Color m_DestColor = Color.clear;
  private static Color m_DeltaColor = Color.clear;
  private static bool m_End = true;
  private static float m_Timer = 0.0f;
  private static float m_FadeTime = 0.0f;
  private static bool m_FadeStart = false;
  private static bool m_Pause = false;
  private static Action m_DoneDelegate;

  public static bool IsDone
  {
    // IsDone stays false from Start, through the delay, until the target is reached. m_FadeStart
    // covers the delay, before m_End has been cleared.
    get { return m_End && !m_FadeStart; }
  }

  void Update()
  {
    // フェードが終了しているなら処理しない
    if (m_End) return;

    // A paused fade keeps its timer, so Restart resumes from the same point.
    if (m_Pause) return;

    m_Timer += Time.deltaTime;
    if (m_Timer >= m_FadeTime)
    {
      SetColor(m_DestColor);
      m_End = true;
      StaticManager.UnlockBackKey();
      if (m_DoneDelegate != null) { m_DoneDelegate(); }
    }
    else
    {
      // The color moves linearly. For example, fading alpha from 0 to 1 over 2 s gives a delta of
      // 0.5 per second, so alpha is 0.3 at 0.6 s.
      SetColor(m_StartColor + m_DeltaColor * m_Timer);
    }
  }

  public static void SetColor(UnityEngine.Color color)
  {
    m_Sprite.color = color;

    // Alpha at or below 0.01 counts as invisible and disables both the sprite and the collider.
    if (m_Sprite.color.a <= 0.01f)
    {
      m_Sprite.enabled = false;
      m_Collider.enabled = false;
    }
    else
    {
      m_Sprite.enabled = true;
      m_Collider.enabled = true;
    }
  }

  public static void Start(UnityEngine.Color destColor, float time = 1.0f, float delay = 0.0f)
  {
    if (SingletonBase<Fade>.Instance == null) { return; }

    m_Collider.enabled = true;
    SingletonBase<Fade>.Instance._Start(destColor, time, delay);
    StaticManager.LockBackKey();
  }
   
  public static UnityEngine.Color GetColor()
  {
    return m_Sprite.color;
  }

  public static float GetAlpha()
  {
    return m_Sprite.color.a;
  }

  public static void Pause()
  {
    m_Pause = true;
  }

  public static void Restart()
  {
    m_Pause = false;
  }

  public static void SetDoneDelegate(Action dlgt)
  {
    m_DoneDelegate = dlgt;
  }

  public static void AddDoneDelegate(Action dlgt)
  {
    m_DoneDelegate += dlgt;
  }

  public static void RemoveDoneDelegate(Action dlgt)
  {
    m_DoneDelegate -= dlgt;
  }

  protected override void OnSingletonAwake()
  {
    m_Sprite = GetComponent<UISprite>();
    m_Collider = GetComponent<BoxCollider>();
  }
    
  protected override void OnSingletonDestroy()
  {

  }

	/// <summary>
  /// 指定色へ指定時間でフェードさせる
	/// </summary>
  /// <param name="destColor">Destination color</param>
  /// <param name="time">time</param>
  /// <param name="delay">delay</param>
  private void _Start(Color destColor, float time, float delay)
  {
    m_FadeStart = true;
    m_Pause = false;
    StartCoroutine(__Start(destColor, time, delay));
	}

  private static IEnumerator __Start(Color destColor, float time, float delay)
  {
    yield return new WaitForSeconds(delay);
    m_DestColor = destColor;
    
    // A fade that was still running never reached its own unlock, so it is released here before
    // this fade replaces it.
    if (m_End == false){ StaticManager.UnlockBackKey(); }

    // A zero or negative time snaps to the target. Here the back key is unlocked and the done
    // delegate is called at once.
    if (time <= 0.0f)
    {
      SetColor(destColor);
      m_End = true;
      StaticManager.UnlockBackKey();
      if (m_DoneDelegate != null) { m_DoneDelegate(); }
    }
    else
    {
      // The fade starts from the sprite's current color, so a fade begun during another one
      // continues from where that one stopped.
      m_StartColor = m_Sprite.color;
      m_DestColor = destColor;
      m_DeltaColor = (m_DestColor - m_StartColor) / time;
      m_Timer = 0.0f;
      m_FadeTime = time;
      m_End = false;
    }
    
    m_FadeStart = false;
  }
}
