/*
 * Shared state for the defense tutorial steps. Update runs m_proc's current function each frame,
 * and subclasses move between steps by swapping m_proc.Func. m_done is what IsTutorialCommandDone
 * reports. CreateFocusArrow and DestroyFocusArrow manage the focus circle and pointing arrow pair.
 */
using UnityEngine;

public abstract class TutorialDefenseSettingBase
{
    protected bool m_done;
    protected SimMain m_sim_main;
    protected FocusCircle m_focus;
    protected PointingArrow m_arrow;
    protected Procedure m_proc = new Procedure();

    public bool IsTutorialCommandDone()
    {
        return m_done;
    }

    public void Update()
    {
        m_proc.Execute();
    }

	public void CreateFocusArrow()
	{
		m_focus	= FocusCircle.Create();
		m_arrow	= PointingArrow.Create();
	}

    public void DestroyFocusArrow()
    {
        // Either object is skipped if it was never created.
        if (m_focus != null)
        {
            GameObject.Destroy(m_focus.gameObject);
        }

        if (m_arrow != null)
        {
            GameObject.Destroy(m_arrow.gameObject);
        }
    }
}
