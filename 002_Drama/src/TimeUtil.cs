using System;

/// <summary>
/// Turns server times (milliseconds since the Unix epoch) into the game's date and time, which is
/// Japan time (UTC+9) whatever the device's zone; SimFunc writes times back the same way.
/// </summary>
public static class TimeUtil
{
	public enum DATE_TYPE
	{
		DATETIME,
		TIME,
	}

	public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	// The epoch as a Japan wall clock shows it.
	private static readonly DateTime s_epoch_jst = new DateTime(1970, 1, 1, 9, 0, 0, DateTimeKind.Unspecified);

	/// <summary>The game's present date and time (TimeManager.CurrentTime).</summary>
	public static DateTime Now
	{
		get { return GetDateTime(TimeManager.CurrentTime); }
	}

	public static DateTime GetDateTime(long server_time)
	{
		return s_epoch_jst.AddMilliseconds(server_time);
	}

	/// <summary>A time stamp of the chat server, read as GetDateTime reads the game server's.</summary>
	public static DateTime ServerTime2DateTime(long server_time)
	{
		return GetDateTime(server_time);
	}

	public static string Date2String(DateTime date, DATE_TYPE type)
	{
		switch (type)
		{
			case DATE_TYPE.TIME:
				return date.ToString("H:mm", System.Globalization.CultureInfo.InvariantCulture);
			default:
				return date.ToString("yyyy/M/d H:mm", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
