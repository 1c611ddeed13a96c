namespace Drama
{
	/// <summary>
	/// A place the drama speaks from (a character slot, the narration, the system text box, the
	/// outside balloon). A line goes ReadyForTalk, then BeginTalk once IsReadyToTalk; IsTalking
	/// stays true while the text types; EndTalk closes the box and IsActive stays true until it has
	/// closed.
	/// </summary>
	public interface IDramaTalker
	{
		/// <summary>
		/// The character speaking here, or DramaDef.INVALID_CHARA_ID.
		/// </summary>
		int CharacterID { get; }

		bool IsActive { get; }

		bool IsReadyToTalk { get; }

		bool IsTalking { get; }

		TalkBox TalkingBox { get; }

		/// <summary>
		/// Back to the empty, closed state at once.
		/// </summary>
		void Init();

		void ReadyForTalk(ICommand command);

		void BeginTalk(ICommand command, DramaTextData text);

		void EndTalk();
	}
}
