using System;

/// <summary>
/// Thrown by the server JSON readers when a reply is not well-formed JSON. ErrorCode tells which
/// rule failed; Index is the character position where it failed.
/// </summary>
public class JSONFormatException : Exception
{
	public int ErrorCode { get; private set; }

	public int Index { get; private set; }

	public JSONFormatException(int errorCode, int index, string message)
		: base(message)
	{
		this.ErrorCode = errorCode;
		this.Index = index;
	}
}
