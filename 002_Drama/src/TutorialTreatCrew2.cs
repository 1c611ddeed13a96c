/// <summary>
/// A scene-only phase on the island, the follow-up to the first treatment lesson. Commands only warn.
/// </summary>
public class TutorialTreatCrew2 : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_15"; }
	}

	public override int PhaseNumber
	{
		get { return (int)TutorialIngameDef.SIM_TreatCrew2; }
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
