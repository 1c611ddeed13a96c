namespace Compose
{
	/// <summary>
	/// The screens of the compose scene: the top overview and the two selection panels.
	/// </summary>
	public enum ComposeSeqence
	{
		TOP,
		TRAINING,
		EVOLVE,
	}

	/// <summary>
	/// Switches the compose scene between its screens (ComposeMain).
	/// </summary>
	public interface IComposeSequenceManager
	{
		void ChangeSeq(ComposeSeqence seq);
	}

	/// <summary>
	/// A panel of the compose scene, started once the scene's assets are loaded.
	/// </summary>
	public interface IComposeComponent
	{
		void OnBeginScene(IComposeSequenceManager sequencer);
	}
}
