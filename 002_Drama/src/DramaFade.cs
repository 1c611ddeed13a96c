/*
 * Fades a sprite from its current colour to a target colour over time, optionally after a delay.
 * Begin starts a coroutine that waits out the delay. It then either sets the colour at once or
 * records the start colour, target and per-second change for Update to step each frame. The done
 * delegate is invoked when the fade finishes. While the sprite is nearly transparent, both it and
 * its collider are disabled.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// drama 画面遷移クラス
/// </summary>
public class DramaFade : MonoBehaviour
{
	[SerializeField] private UISprite m_Sprite;

	[SerializeField] private BoxCollider m_Collider;

	/// <summary>
	/// These are static, so every DramaFade instance shares one start, target and delta colour.
	/// </summary>
	private static Color m_StartColor = Color.clear;
	private static Color m_DestColor = Color.clear;
	private static Color m_DeltaColor = Color.clear;
	private float m_Timer;
	private float m_FadeTime;
	private bool m_End = true;
	private bool m_FadeStart;
	private bool m_Pause;
	private Action m_DoneDelegate;

	public bool IsDone
	{
		// m_FadeStart stays true through the delay, so IsDone is false from Begin until the fade
		// completes.
		get { return m_End && !m_FadeStart; }
	}

	private void Update()
	{
		if (m_End)
			return;
		if (m_Pause)
			return;

		// Uses scaled deltaTime, so the fade halts when Time.timeScale is 0, as does the
		// WaitForSeconds delay.
		m_Timer += Time.deltaTime;
		if (m_Timer >= m_FadeTime)
		{
			SetColor(m_DestColor);
			m_End = true;
			if (m_DoneDelegate != null)
			{
				m_DoneDelegate.Invoke();
			}
		}
		else
		{
			SetColor(m_StartColor + (m_DeltaColor * m_Timer));
		}
	}

	public void SetColor(Color color)
	{
		m_Sprite.color = color;
		//α値がほぼ０の場合タップを拾わないようにする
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

	/// <summary>
	/// フェードを開始する
	/// </summary>
	/// <param name="destColor">目的の色</param>
	/// <param name="time">フェードにかかる時間を秒で指定する 指定しない場合は1秒</param>
	/// <param name="delay">フェードを遅らせて開始する</param>
	public void Begin(Color destColor, float time = 1f, float delay = 0f)
	{
		// Enables the collider right away so taps are blocked during the delay; SetColor decides
		// again once the colour changes.
		m_Collider.enabled = true;
		_Start(destColor, time, delay);
	}

	/// <summary>
	/// 現在の色を取得する
	/// </summary>
	/// <returns>現在の色</returns>
	public Color GetColor()
	{
		return m_Sprite.color;
	}

	/// <summary>
	/// 現在のアルファ値を取得する
	/// </summary>
	/// <returns>アルファ値</returns>
	public float GetAlpha()
	{
		return m_Sprite.color.a;
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	public void Pause()
	{
		m_Pause = true;
	}

	/// <summary>
	/// 再開
	/// </summary>
	public void Restart()
	{
		m_Pause = false;
	}

	public void SetDoneDelegate(Action dlgt)
	{
		m_DoneDelegate = dlgt;
	}

	public void AddDoneDelegate(Action dlgt)
	{
		m_DoneDelegate += dlgt;
	}

	public void RemoveDoneDelegate(Action dlgt)
	{
		m_DoneDelegate -= dlgt;
	}

	private void _Start(Color destColor, float time, float delay)
	{
		m_FadeStart = true;
		m_Pause = false;

		//delayのためにコルーチンに処理を回す
		StartCoroutine(__Start(destColor, time, delay));
	}

	private IEnumerator __Start(Color destColor, float time, float delay)
	{
		yield return new WaitForSeconds(delay);

		m_DestColor = destColor;
		// Zero or negative time jumps straight to the colour and calls the done delegate at once.
		if (time <= 0)
		{
			SetColor(destColor);
			m_End = true;
			if (m_DoneDelegate != null)
			{
				m_DoneDelegate.Invoke();
			}
		}
		else
		{
			m_StartColor = m_Sprite.color;
			m_DestColor = destColor;
			// Alpha 1 to 0 over 0.5 seconds gives a delta of -2 per second, so alpha is 0.5 at
			// 0.25 seconds.
			m_DeltaColor = (m_DestColor - m_StartColor) / time;
			m_Timer = 0;
			m_FadeTime = time;
			m_End = false;
		}
		m_FadeStart = false;
	}
}
