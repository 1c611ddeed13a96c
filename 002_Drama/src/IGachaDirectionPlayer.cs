/// <summary>
/// Plays the result of a draw; the end event tells the executor the player has seen it all.
/// </summary>
public interface IGachaDirectionPlayer
{
	bool IsPlaying { get; }

	void Play(GameGachaExecResponse resp);

	void SetEndEvent(System.Action callback);
}
