/*
 * Plays the drama script for an in-game tutorial phase that has no interactive steps. Each command
 * is handed to TutorialCommandWarning and is treated as complete straight away.
 */
using UnityEngine;

public class TutorialRTSBossArea01 : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_09"; }
	}

	public override int PhaseNumber
	{
		get { return 40; }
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
