using System;

/// <summary>
/// The player's stamina over time: the server gives the time stamina will be full again and the
/// seconds one point takes to come back.
/// </summary>
public static class StaminaManager
{
	/// <summary>
	/// Time until the next point comes back ("4:05"), or empty while stamina is full.
	/// </summary>
	public static string s_stamina_remain_text
	{
		get
		{
			SvUserParam param = UserDataManager.Param;
			if (param == null || param.stamina >= param.stamina_max)
			{
				return string.Empty;
			}
			double to_full = (TimeUtil.GetDateTime(param.stamina_max_time) - TimeUtil.Now).TotalSeconds;
			if (to_full <= 0.0)
			{
				return string.Empty;
			}
			double to_next = (param.stamina_recovery_sec > 0) ? to_full % param.stamina_recovery_sec : to_full;
			if (to_next <= 0.0)
			{
				to_next = param.stamina_recovery_sec;
			}
			TimeSpan span = TimeSpan.FromSeconds(Math.Ceiling(to_next));
			return string.Format("{0}:{1:00}", (int)span.TotalMinutes, span.Seconds);
		}
	}
}
