/*
 * Tutorial phase FORT plays the "Tutorial/ingame/rts_05" drama. Every command just triggers
 * TutorialCommandWarning and is reported as done immediately.
 */
using Downloader;

public class TutorialFort : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_05"; }
	}
	public override int PhaseNumber
	{
		get { return (int)TutorialIngameCommonPhaseDef.FORT; }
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
