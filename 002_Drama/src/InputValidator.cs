/// <summary>
/// Checks and cleans what the player types into text fields (the chat input).
/// </summary>
public class InputValidator
{
	/// <summary>
	/// Makes typed text safe to post: tabs become spaces and chat tag markers ("${...}$") are taken
	/// out, so a player cannot post a hero or quest link by hand.
	/// </summary>
	public static string Escape(string text)
	{
		return ChatMessageProcessor.Escape(text, string.Empty);
	}

	/// <summary>
	/// UIInput.onValidate: keeps a typed character only if the font can show it. Control characters
	/// and surrogate halves (emoji and other characters outside the basic plane) are dropped.
	/// </summary>
	public static char OnValidate_HasCharacter(string text, int charIndex, char addedChar)
	{
		if (char.IsControl(addedChar) || char.IsSurrogate(addedChar))
		{
			return (char)0;
		}
		return addedChar;
	}
}
