/*
 * Plays the drama script for an in-game tutorial phase with no player-driven steps. Each command
 * goes to TutorialCommandWarning and finishes immediately.
 */
using UnityEngine;

public class TutorialSimAwakening : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_06"; }
	}

	public override int PhaseNumber
	{
		get { return 10; }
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
