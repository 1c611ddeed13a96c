/*
 * Fills response objects from a dictionary of already-decoded server data, where nested lists
 * arrive as List<object>. Each ParseClass_ coroutine first hands the dictionary, target and a
 * fresh StringBuilder to ParseClass_ServerWebResponse, then parses its own fields, yielding null
 * after each step. The typed Parse helpers share one pattern. If the key is present, the value's
 * ToString() text goes through the matching TryParse, and a failure appends "convert error <name>"
 * to the builder. If the key is absent, the field gets 0, String.Empty or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// サーバ取得チェック共通.
/// </summary>
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Iterator body: nothing here runs until the caller advances the returned enumerator, so
	/// target stays untouched until then. This response has no fields of its own beyond the shared
	/// step.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgUserCrewResponse(Dictionary<string, object> dictionary, DbgDbgUserCrewResponse target)
	{
		// Created per call and passed by ref into every parser, which append one "convert error"
		// line per failed conversion. It lives only inside this coroutine.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Runs before any response-specific field, so subclass fields parsed later see the shared
		// part already filled.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// The single yield ends the iteration, so one MoveNext after the initial one finishes this
		// coroutine.
		yield return null;
	}

	/// <summary>
	/// Same shape as the crew variant: only the shared step, followed by one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgUserItemResponse(Dictionary<string, object> dictionary, DbgDbgUserItemResponse target)
	{
		// Fresh builder per call. Conversion messages from different responses never mix.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Shared fields only. No item-specific keys are read from the dictionary here.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	/// <summary>
	/// Same shape as the other debug responses: the shared step and then one yield.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgUserLandmarkResponse(Dictionary<string, object> dictionary, DbgDbgUserLandmarkResponse target)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// The dictionary is read only through ParseClass_ServerWebResponse. Extra keys in it are
		// ignored.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	/// <summary>
	/// Shared step only, like the other debug user responses above.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgUserQuestResponse(Dictionary<string, object> dictionary, DbgDbgUserQuestResponse target)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Fills the shared fields and then yields once.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	/// <summary>
	/// Shared step only. Any ranking-specific keys in the dictionary are not read here.
	/// </summary>
	public static System.Collections.IEnumerator ParseClass_DbgDbgUserRankingResponse(Dictionary<string, object> dictionary, DbgDbgUserRankingResponse target)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// The yield after this call is the only pause in this coroutine.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	/// <summary>
	/// GameGetDatetimeResponseの解析.
	/// </summary>
	/// <returns>The class_ game get datetime response.</returns>
	/// <param name="dictionary">Dictionary.</param>
	/// <param name="target">Target.</param>
	public static System.Collections.IEnumerator ParseClass_GameGetDatetimeResponse(Dictionary<string, object> dictionary, GameGetDatetimeResponse target)
	{
		// The builder collects messages from both the shared step and the datetime string parse
		// below.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Shared fields first, then datetime after the first yield. The caller must run the
		// enumerator past both yields for datetime to be set.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// First pause. At this point target.datetime still holds whatever it had before the call.
		yield return null;

		// datetime
		ParseString(dictionary, "datetime", ref target.datetime, ref stringBuilder);
		// datetime is taken as the value's ToString() text without format checks. A missing
		// "datetime" key leaves it String.Empty rather than null.
		yield return null;
	}

	/// <summary>
	/// GameGetResCodeResponse 解析
	/// </summary>
	/// <returns>The class_ game get res code response.</returns>
	/// <param name="dictionary">Dictionary.</param>
	/// <param name="target">Target.</param>
	public static System.Collections.IEnumerator ParseClass_GameGetResCodeResponse(Dictionary<string, object> dictionary, GameGetResCodeResponse target)
	{
		// Only the shared step runs for this response, and its builder is local to the call.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Nothing beyond the shared fields is read from the dictionary.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	/// <summary>
	/// DbgDbgUserIngameTutorialResponseの解析.
	/// </summary>
	/// <returns>The class_ dbg dbg user ingame tutorial response.</returns>
	/// <param name="dictionary">Dictionary.</param>
	/// <param name="target">Target.</param>
	public static System.Collections.IEnumerator ParseClass_DbgDbgUserIngameTutorialResponse(Dictionary<string, object> dictionary, DbgDbgUserIngameTutorialResponse target)
	{
		// Same shared-only pattern as the other Dbg responses.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// After this call and one yield, the coroutine is complete.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	/// <summary>
	/// GameGachaTutorialResponseの解析.
	/// </summary>
	/// <returns>The class_ game gacha tutorial response.</returns>
	/// <param name="dictionary">Dictionary.</param>
	/// <param name="target">Target.</param>
	public static System.Collections.IEnumerator ParseClass_GameGachaTutorialResponse(Dictionary<string, object> dictionary, GameGachaTutorialResponse target)
	{
		// The builder is passed to both the shared step and the heroes array parse below.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Shared fields are parsed before heroes, with a yield in between.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// heroes
		ParseStructArray_SvUserHeroData(dictionary, "heroes", ref target.heroes, ref stringBuilder);
		// Reached after heroes has been written through ref target.heroes by
		// ParseStructArray_SvUserHeroData using the "heroes" key.
		yield return null;
	}

	/// <summary>
	/// GameNotifyIngameTutorialResponseの解析.
	/// </summary>
	/// <returns>The class_ game notify ingame tutorial response.</returns>
	/// <param name="dictionary">Dictionary.</param>
	/// <param name="target">Target.</param>
	public static System.Collections.IEnumerator ParseClass_GameNotifyIngameTutorialResponse(Dictionary<string, object> dictionary, GameNotifyIngameTutorialResponse target)
	{
		// Shared-only coroutine: one parse call, then one yield.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Reads only what ParseClass_ServerWebResponse reads from the dictionary.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	/// <summary>
	/// GameNotifyTutorialPhaseResponseの解析.
	/// </summary>
	/// <returns>The class_ game notify tutorial phase response.</returns>
	/// <param name="dictionary">Dictionary.</param>
	/// <param name="target">Target.</param>
	public static System.Collections.IEnumerator ParseClass_GameNotifyTutorialPhaseResponse(Dictionary<string, object> dictionary, GameNotifyTutorialPhaseResponse target)
	{
		// Same shape as the ingame tutorial notify response.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		// Shared fields only. The coroutine ends after the following yield.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;
	}

	//===========================================================================
	// String
	//===========================================================================
	private static void ParseString_Core(object item, string stName, ref string fieldString, ref StringBuilder stringBuilder)
	{
		// A string conversion cannot fail, so this never writes to the builder. A numeric value 5
		// becomes "5". A null item throws NullReferenceException here.
		fieldString = item.ToString();
	}
	//---------------------------------------------------------------------------
	public static void ParseString(Dictionary<string, object> dictionary, string stName, ref string fieldString, ref StringBuilder stringBuilder)
	{
		// Only a missing key takes the default branch. A key present with a null value goes to the
		// core method instead.
		if (dictionary.ContainsKey(stName))
		{
			// dictionary[stName] is read only after ContainsKey succeeds, so no
			// KeyNotFoundException can occur.
			ParseString_Core(dictionary[stName], stName, ref fieldString, ref stringBuilder);
		}
		else
		{
			// Missing key gives String.Empty, while ParseStringArray gives null for a missing key.
			fieldString = String.Empty;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseStringArray(Dictionary<string, object> dictionary, string stName, ref string[] fieldStringArray, ref StringBuilder stringBuilder)
	{
		// The value must be a List<object>. Any other type makes the cast throw
		// InvalidCastException.
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// The array is sized from the list before filling, so an empty list yields a
			// zero-length array rather than null.
			fieldStringArray = new string[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Elements are read by the counter index, which follows the same order as the
				// foreach. The name passed down includes the index, e.g. "tags[2]".
				ParseString_Core(objectList[count], stName + "[" + count + "]", ref fieldStringArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			// Absent key gives null, unlike the empty-string default for a single string.
			fieldStringArray = null;
		}
	}
	//===========================================================================
	// Sbyte
	//===========================================================================
	private static void ParseSbyte_Core(object item, string stName, ref sbyte fieldSbyte, ref StringBuilder stringBuilder)
	{
		// On failure TryParse sets the field to 0. For example, "200" is outside -128..127, so the
		// field becomes 0 and the line "convert error <name>" is appended.
		if (!SByte.TryParse(item.ToString(), out fieldSbyte))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseSbyte(Dictionary<string, object> dictionary, string stName, ref sbyte fieldSbyte, ref StringBuilder stringBuilder)
	{
		// Missing key and failed conversion both end with 0. Only the failure adds a message.
		if (dictionary.ContainsKey(stName))
		{
			ParseSbyte_Core(dictionary[stName], stName, ref fieldSbyte, ref stringBuilder);
		}
		else
		{
			fieldSbyte = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseSbyteArray(Dictionary<string, object> dictionary, string stName, ref sbyte[] fieldSbyteArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// A null or non-list value throws at this cast or at .Count. Those exceptions are not
			// caught here.
			List<object> objectList = (List<object>)dictionary[stName];
			fieldSbyteArray = new sbyte[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Passing ref fieldSbyteArray[count] writes the parsed value straight into the
				// array slot.
				ParseSbyte_Core(objectList[count], stName + "[" + count + "]", ref fieldSbyteArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			// Missing key leaves the array null, not empty.
			fieldSbyteArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseSbyteMultiArray(Dictionary<string, object> dictionary, string stName, ref sbyte[][] fieldSbyteArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Jagged array: each row is sized from its own inner list, so rows may differ in
			// length.
			fieldSbyteArray = new sbyte[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				// Every outer element must itself be a List<object>, or this cast throws.
				List<object> item2 = (List<object>)objectList[count];
				fieldSbyteArray[count] = new sbyte[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// Error names carry both indices. For example, key "grid" at row 1, column 2
					// logs "convert error grid[1][2]".
					ParseSbyte_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldSbyteArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			// Absent key yields a null outer array and no rows.
			fieldSbyteArray = null;
		}
	}
	//===========================================================================
	// Short
	//===========================================================================
	private static void ParseShort_Core(object item, string stName, ref short fieldShort, ref StringBuilder stringBuilder)
	{
		// Range -32768..32767. "40000" fails, leaving 0 and logging the name.
		if (!Int16.TryParse(item.ToString(), out fieldShort))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseShort(Dictionary<string, object> dictionary, string stName, ref short fieldShort, ref StringBuilder stringBuilder)
	{
		// Only key presence is checked here. Range and format checks happen in the core method.
		if (dictionary.ContainsKey(stName))
		{
			ParseShort_Core(dictionary[stName], stName, ref fieldShort, ref stringBuilder);
		}
		else
		{
			fieldShort = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseShortArray(Dictionary<string, object> dictionary, string stName, ref short[] fieldShortArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldShortArray = new short[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Each failing element logs separately with its index, so one bad list can add
				// several lines.
				ParseShort_Core(objectList[count], stName + "[" + count + "]", ref fieldShortArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			// Missing key gives null. An empty list gives a zero-length array.
			fieldShortArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseShortMultiArray(Dictionary<string, object> dictionary, string stName, ref short[][] fieldShortArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Each row is allocated before its elements are parsed, so rows hold 0 for any element
			// that fails.
			fieldShortArray = new short[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldShortArray[count] = new short[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// Row and column names match the sbyte version, e.g. "name[0][3]".
					ParseShort_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldShortArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldShortArray = null;
		}
	}
	//===========================================================================
	// Int
	//===========================================================================
	private static void ParseInt_Core(object item, string stName, ref int fieldInt, ref StringBuilder stringBuilder)
	{
		// Int32.TryParse(string) accepts only integer text, so a value whose text is "3.0" fails
		// and the field becomes 0 with an error line.
		if (!Int32.TryParse(item.ToString(), out fieldInt))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseInt(Dictionary<string, object> dictionary, string stName, ref int fieldInt, ref StringBuilder stringBuilder)
	{
		// Present key goes to the core method. Absent key gives 0 with no message.
		if (dictionary.ContainsKey(stName))
		{
			ParseInt_Core(dictionary[stName], stName, ref fieldInt, ref stringBuilder);
		}
		else
		{
			fieldInt = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseIntArray(Dictionary<string, object> dictionary, string stName, ref int[] fieldIntArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldIntArray = new int[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// The index-based name lets a failed element be located within the list from the
				// log.
				ParseInt_Core(objectList[count], stName + "[" + count + "]", ref fieldIntArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			// The array stays null when the key is missing.
			fieldIntArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseIntMultiArray(Dictionary<string, object> dictionary, string stName, ref int[][] fieldIntArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Outer array length equals the outer list count, and each inner array equals its own
			// list's count.
			fieldIntArray = new int[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldIntArray[count] = new int[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// A failing element is left at 0 while the rest of the row is still parsed.
					ParseInt_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldIntArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldIntArray = null;
		}
	}
	//===========================================================================
	// Long
	//===========================================================================
	private static void ParseLong_Core(object item, string stName, ref long fieldLong, ref StringBuilder stringBuilder)
	{
		// Accepts values up to Int64 range. Text outside it fails and sets 0.
		if (!Int64.TryParse(item.ToString(), out fieldLong))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseLong(Dictionary<string, object> dictionary, string stName, ref long fieldLong, ref StringBuilder stringBuilder)
	{
		// Same presence rule as the other scalars: missing key gives 0 and no log line.
		if (dictionary.ContainsKey(stName))
		{
			ParseLong_Core(dictionary[stName], stName, ref fieldLong, ref stringBuilder);
		}
		else
		{
			fieldLong = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseLongArray(Dictionary<string, object> dictionary, string stName, ref long[] fieldLongArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldLongArray = new long[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Each element's ToString() text is parsed independently, so one failure does not
				// stop later elements.
				ParseLong_Core(objectList[count], stName + "[" + count + "]", ref fieldLongArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			fieldLongArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseLongMultiArray(Dictionary<string, object> dictionary, string stName, ref long[][] fieldLongArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Rows are allocated one by one from the inner list counts.
			fieldLongArray = new long[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldLongArray[count] = new long[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// Inner failures are named with both indices and left at 0.
					ParseLong_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldLongArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldLongArray = null;
		}
	}
	//===========================================================================
	// Byte
	//===========================================================================
	private static void ParseByte_Core(object item, string stName, ref byte fieldByte, ref StringBuilder stringBuilder)
	{
		// Range 0..255. "-1" or "256" fails, giving 0 plus "convert error <name>".
		if (!Byte.TryParse(item.ToString(), out fieldByte))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseByte(Dictionary<string, object> dictionary, string stName, ref byte fieldByte, ref StringBuilder stringBuilder)
	{
		// Missing key gives 0, the same value a failed conversion leaves.
		if (dictionary.ContainsKey(stName))
		{
			ParseByte_Core(dictionary[stName], stName, ref fieldByte, ref stringBuilder);
		}
		else
		{
			fieldByte = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseByteArray(Dictionary<string, object> dictionary, string stName, ref byte[] fieldByteArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldByteArray = new byte[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Fills each byte slot in place through the ref element.
				ParseByte_Core(objectList[count], stName + "[" + count + "]", ref fieldByteArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			fieldByteArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseByteMultiArray(Dictionary<string, object> dictionary, string stName, ref byte[][] fieldByteArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Jagged byte rows, each sized from its own inner list.
			fieldByteArray = new byte[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldByteArray[count] = new byte[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// Error names use the "[row][col]" form like the other multi-array parsers.
					ParseByte_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldByteArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldByteArray = null;
		}
	}
	//===========================================================================
	// Ushort
	//===========================================================================
	private static void ParseUshort_Core(object item, string stName, ref ushort fieldUshort, ref StringBuilder stringBuilder)
	{
		// Range 0..65535. A negative value fails and sets 0.
		if (!UInt16.TryParse(item.ToString(), out fieldUshort))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUshort(Dictionary<string, object> dictionary, string stName, ref ushort fieldUshort, ref StringBuilder stringBuilder)
	{
		// Missing key gives 0 with no message.
		if (dictionary.ContainsKey(stName))
		{
			ParseUshort_Core(dictionary[stName], stName, ref fieldUshort, ref stringBuilder);
		}
		else
		{
			fieldUshort = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUshortArray(Dictionary<string, object> dictionary, string stName, ref ushort[] fieldUshortArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldUshortArray = new ushort[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Element index appears in the error name, e.g. "ids[4]".
				ParseUshort_Core(objectList[count], stName + "[" + count + "]", ref fieldUshortArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			fieldUshortArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUshortMultiArray(Dictionary<string, object> dictionary, string stName, ref ushort[][] fieldUshortArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Outer array sized first, and each inner row allocated inside the loop.
			fieldUshortArray = new ushort[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldUshortArray[count] = new ushort[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// A failure in one cell does not stop parsing of the rest of the row.
					ParseUshort_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldUshortArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldUshortArray = null;
		}
	}
	//===========================================================================
	// Uint
	//===========================================================================
	private static void ParseUint_Core(object item, string stName, ref uint fieldUint, ref StringBuilder stringBuilder)
	{
		// Range 0..4294967295. Negative text fails and sets 0.
		if (!UInt32.TryParse(item.ToString(), out fieldUint))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUint(Dictionary<string, object> dictionary, string stName, ref uint fieldUint, ref StringBuilder stringBuilder)
	{
		// Absent key gives 0 with no error line.
		if (dictionary.ContainsKey(stName))
		{
			ParseUint_Core(dictionary[stName], stName, ref fieldUint, ref stringBuilder);
		}
		else
		{
			fieldUint = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUintArray(Dictionary<string, object> dictionary, string stName, ref uint[] fieldUintArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldUintArray = new uint[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Each slot receives its parsed value directly through ref.
				ParseUint_Core(objectList[count], stName + "[" + count + "]", ref fieldUintArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			fieldUintArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUintMultiArray(Dictionary<string, object> dictionary, string stName, ref uint[][] fieldUintArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Rows may differ in length, following their inner lists.
			fieldUintArray = new uint[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldUintArray[count] = new uint[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// Errors carry both indices and leave the cell at 0.
					ParseUint_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldUintArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldUintArray = null;
		}
	}
	//===========================================================================
	// Ulong
	//===========================================================================
	private static void ParseUlong_Core(object item, string stName, ref ulong fieldUlong, ref StringBuilder stringBuilder)
	{
		// Unsigned 64-bit range. Negative text fails and gives 0.
		if (!UInt64.TryParse(item.ToString(), out fieldUlong))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUlong(Dictionary<string, object> dictionary, string stName, ref ulong fieldUlong, ref StringBuilder stringBuilder)
	{
		// Missing key gives 0 with no log entry.
		if (dictionary.ContainsKey(stName))
		{
			ParseUlong_Core(dictionary[stName], stName, ref fieldUlong, ref stringBuilder);
		}
		else
		{
			fieldUlong = 0;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUlongArray(Dictionary<string, object> dictionary, string stName, ref ulong[] fieldUlongArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldUlongArray = new ulong[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Index-tagged names identify which element failed.
				ParseUlong_Core(objectList[count], stName + "[" + count + "]", ref fieldUlongArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			fieldUlongArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseUlongMultiArray(Dictionary<string, object> dictionary, string stName, ref ulong[][] fieldUlongArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Jagged result with one row per outer list element.
			fieldUlongArray = new ulong[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldUlongArray[count] = new ulong[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// Cell failures log "name[row][col]" and leave 0.
					ParseUlong_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldUlongArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldUlongArray = null;
		}
	}
	//===========================================================================
	// Float
	//===========================================================================
	private static void ParseFloat_Core(object item, string stName, ref float fieldFloat, ref StringBuilder stringBuilder)
	{
		// Single.TryParse without a format provider reads the text using the current culture's
		// number format. On failure the field is 0.
		if (!Single.TryParse(item.ToString(), out fieldFloat))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseFloat(Dictionary<string, object> dictionary, string stName, ref float fieldFloat, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// The value is turned into a string before the core call. The core's own ToString()
			// then returns that same text, so parsing matches the other scalar parsers.
			ParseFloat_Core(dictionary[stName].ToString(), stName, ref fieldFloat, ref stringBuilder);
		}
		else
		{
			// Missing key gives 0.0f without a message.
			fieldFloat = 0.0f;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseFloatArray(Dictionary<string, object> dictionary, string stName, ref float[] fieldFloatArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			fieldFloatArray = new float[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Elements are passed as they are, and the core method calls ToString() on each.
				ParseFloat_Core(objectList[count], stName + "[" + count + "]", ref fieldFloatArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			fieldFloatArray = null;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseFloatMultiArray(Dictionary<string, object> dictionary, string stName, ref float[][] fieldFloatArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Each row gets its own float array sized from its inner list.
			fieldFloatArray = new float[objectList.Count][];
			int count = 0;
			foreach (var item in objectList)
			{
				List<object> item2 = (List<object>)objectList[count];
				fieldFloatArray[count] = new float[item2.Count];
				int count2 = 0;
				foreach (var item3 in item2)
				{
					// Failed cells stay 0 and are named with both indices.
					ParseFloat_Core(item2[count2], stName + "[" + count + "][" + count2 + "]", ref fieldFloatArray[count][count2], ref stringBuilder);
					count2++;
				}
				count++;
			}
		}
		else
		{
			fieldFloatArray = null;
		}
	}
	//===========================================================================
	// Double
	//===========================================================================
	private static void ParseDouble_Core(object item, string stName, ref double fieldDouble, ref StringBuilder stringBuilder)
	{
		// Double.TryParse without a provider also follows the current culture. A failure leaves 0
		// and logs the name.
		if (!Double.TryParse(item.ToString(), out fieldDouble))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseDouble(Dictionary<string, object> dictionary, string stName, ref double fieldDouble, ref StringBuilder stringBuilder)
	{
		// Present key is parsed. Absent key gives 0.0d.
		if (dictionary.ContainsKey(stName))
		{
			ParseDouble_Core(dictionary[stName], stName, ref fieldDouble, ref stringBuilder);
		}
		else
		{
			fieldDouble = 0.0d;
		}
	}
	//---------------------------------------------------------------------------
	public static void ParseDoubleArray(Dictionary<string, object> dictionary, string stName, ref double[] fieldDoubleArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// Non-list values throw at this cast. An empty list gives a zero-length array.
			List<object> objectList = (List<object>)dictionary[stName];
			fieldDoubleArray = new double[objectList.Count];
			int count = 0;
			foreach (var item in objectList)
			{
				// Each element is written into its slot through ref, and failures are logged with
				// the index.
				ParseDouble_Core(objectList[count], stName + "[" + count + "]", ref fieldDoubleArray[count], ref stringBuilder);
				count++;
			}
		}
		else
		{
			// Missing key leaves the array null.
			fieldDoubleArray = null;
		}
	}
}
