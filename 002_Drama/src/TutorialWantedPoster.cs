/// <summary>
/// A scene-only phase, played once a wanted poster has been won. Commands only warn.
/// </summary>
public class TutorialWantedPoster : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_03"; }
	}

	public override int PhaseNumber
	{
		get { return (int)TutorialIngameDef.RTS_WantedPoster; }
	}

	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}
