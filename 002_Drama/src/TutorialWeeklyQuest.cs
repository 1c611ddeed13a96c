/// <summary>
/// A scene-only phase on the map, played after the weekly quest is cleared. Commands only warn.
/// </summary>
public class TutorialWeeklyQuest : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_23"; }
	}

	public override int PhaseNumber
	{
		get { return (int)TutorialIngameDef.MAP_WeeklyQuest; }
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
