/// <summary>
/// The servers the client talks to: the game (simulation) server and the chat server. The access
/// initializer makes one access manager for each value.
/// </summary>
public enum SERVER_TYPE
{
	SIM,
	CHAT,
}
