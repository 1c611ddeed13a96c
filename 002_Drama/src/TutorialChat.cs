/*
 * Tutorial phase CHAT plays the "Tutorial/ingame/sim_10" drama. Any command it receives only
 * triggers TutorialCommandWarning, and each command reports done at once.
 */
using Downloader;

public class TutorialChat : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath
    {
        get { return "Tutorial/ingame/sim_10"; }
    }
    public override int PhaseNumber
    {
        get { return (int)TutorialIngameCommonPhaseDef.CHAT; }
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
