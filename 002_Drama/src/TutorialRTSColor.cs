/*
 * Plays the drama script for an in-game tutorial phase with no player-driven steps. Every command
 * goes to TutorialCommandWarning, and IsTutorialCommandDone reports it finished immediately.
 */
using UnityEngine;

public class TutorialRTSColor : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_10"; }
	}

	public override int PhaseNumber
	{
		get { return 41; }
	}

	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand ( string param )
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone ()
	{
		return true;
	}
}
