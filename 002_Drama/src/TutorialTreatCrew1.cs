/// <summary>
/// A scene-only phase on the island, played when a crew member waits for treatment. Commands only warn.
/// </summary>
public class TutorialTreatCrew1 : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_01"; }
	}

	public override int PhaseNumber
	{
		get { return (int)TutorialIngameDef.SIM_TreatCrew; }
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
