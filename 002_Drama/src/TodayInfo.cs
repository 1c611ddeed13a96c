/*
 * Keeps a process-wide flag that Check sets and IsDone reports.
 */
using UnityEngine;

public class TodayInfo
{
	private static bool m_done;
	private static bool m_no_more;
	
	public static bool IsDone()
	{
		return m_done;
	}
	
	public static void Check()
	{
		m_done = true;
	}
}
