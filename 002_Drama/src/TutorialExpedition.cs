/*
 * Tutorial phase EXPEDITION plays the "Tutorial/ingame/map_18" drama. It ignores every command
 * parameter without warning and reports each command done at once.
 */
using Downloader;

public class TutorialExpedition : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_18"; }
	}
	public override int PhaseNumber
	{
		get { return (int)TutorialIngameCommonPhaseDef.EXPEDITION; }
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
	}

	protected override bool IsTutorialCommandDone()
	{
		return true;
	}

}
