/*
 * Plays the drama script for an in-game tutorial phase with no interactive steps. Commands are
 * handed to TutorialCommandWarning and count as complete at once.
 */
using UnityEngine;

public class TutorialShipObj : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_04"; }
	}

	public override int PhaseNumber
	{
		get { return 8; }
	}

	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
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
