/// <summary>
/// ソーティー→クリア
/// </summary>
public class TutorialTreasureShip : TutorialPhaseSequenceBase
{
	/// <summary>
	/// ドラマファイルのパス
	/// </summary>
	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/ingame/rts_07";
		}
	}

	/// <summary>
	/// チュートリアルのフェイズ番号
	/// </summary>
	public override int PhaseNumber
	{
		get
		{
			return 21;
		}
	}
	
	/// <summary>
	/// チュートリアルの種類
	/// </summary>
	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Ingame;
		}
	}

	/// <summary>
	/// ドラマ読み込み後
	/// </summary>
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	/// <summary>
	/// チュートリアルのコマンド
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// This phase takes no commands; each command only logs a warning.
		TutorialCommandWarning(param);
	}
	
	/// <summary>
	/// チュートリアルのコマンドが終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		// Always done, so the drama plays through without waiting on any game action.
		return true;
	}
}
