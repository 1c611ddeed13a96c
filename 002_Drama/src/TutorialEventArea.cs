/*
 * Tutorial phase EVENT_AREA plays the "Tutorial/ingame/map_16" drama. Every command just triggers
 * TutorialCommandWarning and is reported as done immediately.
 */
using Downloader;

public class TutorialEventArea : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_16"; }
	}
	public override int PhaseNumber
	{
		get { return (int)TutorialIngameCommonPhaseDef.EVENT_AREA; }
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
