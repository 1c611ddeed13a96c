/*
 * Plays the drama script for an in-game tutorial phase that has no interactive steps. Every
 * command goes to TutorialCommandWarning, and IsTutorialCommandDone reports each one finished
 * immediately.
 */
using UnityEngine;

public class TutorialShipDesignDrawing : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_04"; }
	}

	public override int PhaseNumber
	{
		get { return 4; }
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
