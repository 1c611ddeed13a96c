/*
 * Holds the state of one tutorial command. m_proc.Func is the current per-frame step, m_done lets
 * the script continue, and m_end ends the tutorial. Update forces both flags once the battle
 * reaches NEXT_SCENE.
 */
using System;

public abstract class TutorialRTSCommandBase
{
	protected bool m_end;

	protected bool m_done;

	protected TutorialRTSBase m_tutorial;

	protected BtlMain m_btl_main;

	protected Procedure m_proc = new Procedure();

	protected TutorialRTSCommandBase(TutorialRTSBase tutorial)
	{
		m_tutorial = tutorial;
		m_btl_main = BtlMain.GetBtlMain();
	}

	public bool IsTutorialCommandDone()
	{
		return m_done;
	}

	public bool IsTutorialEnd()
	{
		return m_end;
	}

	public void Update()
	{
		if (m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE)
		{
			// The step is cleared before Execute runs, so no step runs once the scene is changing.
			m_proc.Func = null;
			m_done = true;
			m_end = true;
		}
		m_proc.Execute();
	}

	public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
	{
		return false;
	}
}
