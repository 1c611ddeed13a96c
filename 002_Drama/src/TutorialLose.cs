/*
 * Tutorial phase LOSE plays the "Tutorial/ingame/rts_08" drama. Every command just triggers
 * TutorialCommandWarning and is reported as done immediately.
 */
using Downloader;

public class TutorialLose : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_08"; }
	}
	public override int PhaseNumber
	{
		get { return (int)TutorialIngameCommonPhaseDef.LOSE; }
	}
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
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
