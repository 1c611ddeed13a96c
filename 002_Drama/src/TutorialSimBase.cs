using System;
using UnityEngine;

/// <summary>
/// One step of the intro's home-island part (TutorialSim1), made for one drama command. Its
/// procedure runs every frame until the step sets m_done; the drama waits on
/// IsTutorialCommandDone before it reads its next command.
/// </summary>
public abstract class TutorialSimBase
{
	protected bool m_done = false;
	protected Procedure m_proc = new Procedure();

	protected FocusCircle m_focus;
	protected PointingArrow m_arrow;

	//! TutorialSim1_KillTouch でタッチを止めているか
	private static bool s_touch_killed = false;

	public bool IsTutorialCommandDone()
	{
		return m_done;
	}

	public virtual void Update()
	{
		m_proc.Execute();
	}

	/// <summary>
	/// The home island once its scene has finished loading, or null while it has not.
	/// </summary>
	protected static SimMain GetLoadedSimMain()
	{
		if (!SceneManager.IsDone)
		{
			return null;
		}
		return SimMain.GetSimMain();
	}

	protected void CreateFocusArrow()
	{
		m_focus = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
	}

	protected void DestroyFocusArrow()
	{
		if (m_focus != null)
		{
			UnityEngine.Object.Destroy(m_focus.gameObject);
			m_focus = null;
		}
		if (m_arrow != null)
		{
			UnityEngine.Object.Destroy(m_arrow.gameObject);
			m_arrow = null;
		}
	}

	/// <summary>
	/// Rings a 2D button at twice its sprite's size and points the arrow at it from the given side.
	/// </summary>
	protected void FocusButton(GameObject button, UIAnchor.Side side, Action<GameObject> on_tap)
	{
		UISprite sprite = button.GetComponentInChildren<UISprite>();
		Bounds bounds = sprite.CalculateBounds();

		CreateFocusArrow();
		m_focus.SetTarget(button, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, on_tap);
		m_arrow.SetTarget(sprite, side, Vector3.zero);
	}

	/// <summary>
	/// Stops all touch until a later step waits for a tap again (ReviveTouch).
	/// </summary>
	protected static void KillTouch()
	{
		if (!s_touch_killed)
		{
			UIManager.LockTouch();
			s_touch_killed = true;
		}
	}

	/// <summary>
	/// Gives back the touch KillTouch took; a step calls it once the thing to tap is on screen.
	/// </summary>
	protected static void ReviveTouch()
	{
		if (s_touch_killed)
		{
			s_touch_killed = false;
			UIManager.UnlockTouch();
		}
	}
}
