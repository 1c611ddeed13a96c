/// <summary>
/// Last intro phase: on the map, a drama sums the game up. When it ends the intro is done and the
/// player goes to the home island, whose data is then the player's own from the server.
/// </summary>
public class TutorialGameSummary : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/intro/game_summary"; } }
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.GameSummary; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		return true;
	}

	public override void End()
	{
		// Reports the phase first, which closes the intro.
		base.End();

		// ゲームをリロードして母港へ
		SceneManager.ChangeScene("sim", SceneManager.Type.Object, true, true, false, true, true, true);
	}
}
