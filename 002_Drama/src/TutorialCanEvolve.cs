/*
 * Tutorial phase CAN_EVOLVE plays the "Tutorial/ingame/sim_14" drama. It ignores every command
 * parameter without a warning and reports each command as done at once.
 */
using Downloader;

public class TutorialCanEvolve : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath
    {
        get { return "Tutorial/ingame/sim_14"; }
    }
    public override int PhaseNumber
    {
        get { return (int)TutorialIngameCommonPhaseDef.CAN_EVOLVE; }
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
