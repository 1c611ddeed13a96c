/*
 * Converts dictionaries of parsed JSON into typed fields: jagged double and DateTime arrays, flat
 * DateTime arrays, and the fields common to every server response. Each array parser walks nested
 * List<object> values and builds an element label such as "name[0][1]". It then passes each
 * element to a core parser that shares the caller's StringBuilder. ParseClass_ServerWebResponse
 * reads the result code first and then branches: on failure it records an exception, and on
 * success it reads the user data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Valletor.Scripts.Trackers;

public partial class ServerResponseParseHelper
{
	public static void ParseDoubleMultiArray(Dictionary<string, object> dictionary, string stName, ref double[][] fieldDoubleArray, ref StringBuilder stringBuilder)
	{
			// A missing key sets the array to null, not to an empty array; a present value that is
			// not a List<object> makes the cast throw InvalidCastException.
			if (dictionary.ContainsKey (stName))
			{
				List<object> objlist0 = (List<object>)dictionary [stName];
				fieldDoubleArray = new double[objlist0.Count][];

				int n0 = 0;
				foreach (List<object> objlist1 in objlist0) {
					// Rows may differ in length: [[1,2],[3]] gives one row of length 2 and one of
					// length 1.
					fieldDoubleArray [n0] = new double[objlist1.Count];

					int n1 = 0;
					foreach (object obj in objlist1)
					{
						// The element is fetched through the counter n1, which advances in step
						// with the foreach.
						ParseDouble_Core(objlist1[n1], stName + "[" + n0 + "][" + n1 + "]", ref fieldDoubleArray[n0][n1], ref stringBuilder);
						++n1;
					}
					++n0;
				}
			}
			else {
				fieldDoubleArray = null;
			}
	}

	public static void ParseDateTimeArray(Dictionary<string, object> dictionary, string stName, ref DateTime[] fieldDateTimeArray, ref StringBuilder stringBuilder)
	{
			if (dictionary.ContainsKey (stName)) {
				// Each element is labelled "name[index]" for the core parser, so a value at
				// position 2 is reported as stName + "[2]".
				List<object> objlist0 = (List<object>)dictionary [stName];
				fieldDateTimeArray = new DateTime[objlist0.Count];

				int n0 = 0;
				foreach (object obj in objlist0) {
					ParseDateTime_Core (objlist0 [n0], stName + "[" + n0 + "]", ref fieldDateTimeArray [n0], ref stringBuilder);
					++n0;
				}
			} else {
				fieldDateTimeArray = null;
			}
	}

	public static void ParseDateTimeMultiArray(Dictionary<string, object> dictionary, string stName, ref DateTime[][] fieldDateTimeArray, ref StringBuilder stringBuilder)
	{
			if (dictionary.ContainsKey (stName))
			{
				List<object> objlist0 = (List<object>)dictionary [stName];
				fieldDateTimeArray = new DateTime[objlist0.Count][];

				int n0 = 0;
				foreach (List<object> objlist1 in objlist0)
				{
					fieldDateTimeArray[n0] = new DateTime[objlist1.Count];

					int n1 = 0;
					foreach (object obj in objlist1)
					{
						ParseDateTime_Core(objlist1[n1], stName + "[" + n0 + "][" + n1 + "]", ref fieldDateTimeArray[n0][n1], ref stringBuilder);
						++n1;
					}
					++n0;
				}
			}
			else {
				fieldDateTimeArray = null;
			}
	}


	public static bool ParseClass_ServerWebResponse(Dictionary<string, object> dictionary, ServerWebResponse target, ref StringBuilder stringBuilder)
	{
		// 共通パラメータ

		ParseInt(dictionary, "res", ref target.res_code, ref stringBuilder);

		string stMessage = null;
		ParseString(dictionary, "msg", ref stMessage, ref stringBuilder);

		// Any nonzero code counts as failure. With res 3 and msg "A<BR>B", the exception carries
		// "A\nB" and code 3, and an empty or null message becomes "(no message)".
		if (target.res_code != 0)
		{
			stMessage = string.IsNullOrEmpty(stMessage) ? "(no message)" : stMessage.Replace("<BR>", "\n");
			target.SetException(new ServerWebResponseException(stMessage, target.res_code));

			// On failure only url is read; user_data and client_wait keep whatever values they
			// already had.
			ParseString(dictionary, "url", ref target.url, ref stringBuilder);
		}
		else
		{
			ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref stringBuilder);

			// サーバからの続行指示
			ParseInt(dictionary, "client_wait", ref target.client_wait, ref stringBuilder);
		}

		// The method returns true on both branches, so failure is reported only through
		// SetException.
		return true;
	}

	/// <summary>
	/// Calls to this method are removed at compile time unless DEBUG_JSON_KEY_NOT_FOUND_PRINT is
	/// defined where they are made.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_JSON_KEY_NOT_FOUND_PRINT")]
	static private void debugLog_KeyNotFound(string stFunc, string stName)
	{
	}
}
