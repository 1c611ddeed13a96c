using System;
using System.Text;

/// <summary>
/// The DateTime element reader used by the DateTime array parsers.
/// </summary>
public partial class ServerResponseParseHelper
{
	private static void ParseDateTime_Core(object item, string stName, ref DateTime fieldDateTime, ref StringBuilder stringBuilder)
	{
		// A whole number is a server time and goes through TimeUtil like the chat time stamps;
		// other text is read as a date. Text that is neither gives the default and one error line.
		long serverTime;
		if (Int64.TryParse(item.ToString(), out serverTime))
		{
			fieldDateTime = TimeUtil.ServerTime2DateTime(serverTime);
		}
		else if (!DateTime.TryParse(item.ToString(), out fieldDateTime))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
