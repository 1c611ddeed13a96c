/*
 * Tutorial phase EVOLVE plays the "Tutorial/ingame/sim_13" drama. It ignores every command
 * parameter without warning and reports each command done at once.
 */
using Downloader;

public class TutorialEvolve : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath
    {
        get { return "Tutorial/ingame/sim_13"; }
    }
    public override int PhaseNumber
    {
        get { return (int)TutorialIngameCommonPhaseDef.EVOLVE; }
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
