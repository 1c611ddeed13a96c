/*
 * Plays the drama script for one in-game tutorial phase that has no interactive steps. Any command
 * the script sends is passed to TutorialCommandWarning, and each command counts as finished
 * immediately.
 */
using UnityEngine;

public class TutorialMonster : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_06"; }
	}

	public override int PhaseNumber
	{
		get { return 20; }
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
