using UnityEngine;

/// <summary>
/// The game's clock: the server time of the last reply (milliseconds since the Unix epoch) plus
/// the real time gone by since it came. Before any reply it follows the device clock.
/// </summary>
public static class TimeManager
{
	private static long s_server_time;
	private static float s_received_at;
	private static bool s_is_set;

	/// <summary>Set from each reply's server_time.</summary>
	public static long ServerTime
	{
		get { return s_server_time; }
		set
		{
			s_server_time = value;
			s_received_at = Time.realtimeSinceStartup;
			s_is_set = true;
		}
	}

	/// <summary>Now, in server milliseconds since the Unix epoch.</summary>
	public static long CurrentTime
	{
		get
		{
			if (!s_is_set)
			{
				return (long)(System.DateTime.UtcNow - TimeUtil.UNIX_EPOCH).TotalMilliseconds;
			}
			return s_server_time + (long)((Time.realtimeSinceStartup - s_received_at) * 1000.0);
		}
	}
}
