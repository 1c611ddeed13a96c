/*
 * Plays the drama script for an in-game tutorial phase without interactive steps. Commands are
 * passed to TutorialCommandWarning and complete straight away.
 */
using UnityEngine;

public class TutorialSimHeroType : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_05"; }
	}

	public override int PhaseNumber
	{
		get { return 9; }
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
