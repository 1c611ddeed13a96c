/*
 * Holds the category, channel and message of one timeline entry, set only through the constructor.
 */
using UnityEngine;

public class ChatTimeLineData {

	public string Category { get; private set; }

	public int Channel { get; private set; }

	public string Message { get; private set; }

	public ChatTimeLineData(string category, int channel, string message) {
		Category = category;
		Channel = channel;
		Message = message;
	}
}
