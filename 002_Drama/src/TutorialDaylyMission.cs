/*
 * Tutorial phase DAILY_MISSION plays the "Tutorial/ingame/sim_09" drama. Every command just
 * triggers TutorialCommandWarning and is reported as done immediately.
 */
using Downloader;

public class TutorialDaylyMission : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath
    {
        get { return "Tutorial/ingame/sim_09"; }
    }
    public override int PhaseNumber
    {
        get { return (int)TutorialIngameCommonPhaseDef.DAILY_MISSION; }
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
