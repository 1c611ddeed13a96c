/*
 * Runs an in-game tutorial phase that creates a TutorialLandmark_1 step on the drama command s105
 * and passes any other command to TutorialCommandWarning. Update ticks that step each frame.
 * IsTutorialCommandDone returns false while no step exists, otherwise it returns the step's
 * result, clearing the step once it reports true.
 */
using UnityEngine;

public class TutorialSimLandmark : TutorialPhaseSequenceBase
{
	TutorialLandmark_1 m_current;
	
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_08"; }
	}
	
	public override int PhaseNumber
	{
		get { return 12; }
	}
	
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	
	protected override void OnTutorialCommand ( string param )
	{
		if (param == "s105")
			m_current = new TutorialLandmark_1();
		else
			TutorialCommandWarning(param);
	}
	
	protected override bool IsTutorialCommandDone ()
	{
		if (m_current == null)
			return false;
		
		bool ret = m_current.IsTutorialCommandDone();
		if (ret)
			m_current = null;
		
		return ret;
	}
	
	public override void Update()
	{
		if (m_current != null)
			m_current.Update();
		
		base.Update();
	}
}
