/*
 * Converts loosely typed response data, made of nested Dictionary<string, object> and List<object>
 * values, into typed records for gacha banners, lineups, heroes, gacha states, shop products with
 * their limited-offer and prize-pack parts, landmarks and login bonuses. Each record type has a
 * private Core routine that copies named keys into fields through the shared ParseInt, ParseLong
 * and ParseString helpers and nested parsers. Public wrappers look up a key and build one record,
 * a one-dimensional array or a jagged array from it. Each wrapper allocates the target, then hands
 * every inner dictionary to the Core routine by reference, so fields are written into the stored
 * slot. A missing key leaves the target untouched and appends one "convert error" line naming the
 * key to the caller's StringBuilder, which every helper shares as a running error log.
 */
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{

	//===============================================
	public static void ParseStructArray_SvGachaBanner(Dictionary<string, object>dictionary, string stName, ref SvGachaBanner[] target, ref StringBuilder stringBuilder)
	{
		// Allocation happens only when the key is present; when it is absent, target keeps
		// whatever the caller passed in, possibly null, and the only effect is one logged line.
		if (dictionary.ContainsKey(stName))
		{
			// The value must be a List<object>; any other runtime type throws InvalidCastException
			// here, and a null value makes list.Count below throw NullReferenceException.
			List<object> list = (List<object>)dictionary[stName];
			// The array is sized from the list before filling. For example, a list of three
			// entries gives a length-3 array filled at slots 0, 1 and 2. An empty list gives a
			// zero-length array, not null, and logs nothing.
			target = new SvGachaBanner[list.Count];
			// foreach yields no position, so index is kept by hand and always names the next slot
			// to fill.
			int index = 0;
			foreach (object o in list)
			{
				// Each slot gets a fresh instance before parsing, so no field value carries over
				// from another element or from an earlier call.
				target[index] = new SvGachaBanner();
				// Each element must itself be a dictionary. If this cast throws, target has
				// already been replaced at the allocation above, so a caller that catches the
				// exception sees an array whose earlier slots are filled and whose later slots are
				// default.
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				// Passing ref target[index] lets the Core routine write into the array slot itself
				// rather than into a local copy.
				ParseStruct_SvGachaBanner_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			// The log line is the fixed prefix followed by the missing key, for example "convert
			// error banner_list" for a key of that name.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged variant: the key must hold a list of lists of dictionaries. For example, [[a, b],
	/// [c]] gives an outer array of length 2 whose rows have lengths 2 and 1.
	/// </summary>
	public static void ParseStructArrayArray_SvGachaBanner(Dictionary<string, object> dictionary, string stName, ref SvGachaBanner[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvGachaBanner[listArray.Count][];
			int indexArray = 0;
			// Declaring the loop variable as List<object> makes foreach cast each outer element,
			// so a row that is not a List<object> throws InvalidCastException.
			foreach (List<object> list in listArray)
			{
				// Each row is sized on its own, so rows may differ in length, and an empty inner
				// list gives a zero-length row.
				target[indexArray] = new SvGachaBanner[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					// A fresh instance in every cell keeps values from leaking between cells.
					target[indexArray][index] = new SvGachaBanner();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvGachaBanner_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				// The row index advances only after its inner loop finishes, so the inner index
				// restarts at 0 for every row.
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvGachaLineup_Core(Dictionary<string, object> dictionary, ref SvGachaLineup target, ref StringBuilder stringBuilder)
	{
		// uniq_id is read as a long, while both pickup flags are ints.
		ParseLong(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		ParseInt(dictionary, "is_pickup", ref target.is_pickup, ref stringBuilder);
		ParseInt(dictionary, "is_semi_pickup", ref target.is_semi_pickup, ref stringBuilder);
		// hero_data goes through ParseStruct_SvGachaHero below. If the key is absent,
		// target.hero_data is left as it was and one line is logged.
		ParseStruct_SvGachaHero(dictionary, "hero_data", ref target.hero_data, ref stringBuilder);
		ParseStruct_SvItemData(dictionary, "item_data", ref target.item_data, ref stringBuilder);
	}

	/// <summary>
	/// Single-record wrapper: it reads the object stored under stName and fills a new record from
	/// it.
	/// </summary>
	public static void ParseStruct_SvGachaLineup(Dictionary<string, object> dictionary, string stName, ref SvGachaLineup target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// A new instance replaces the caller's record before any field is read, so the result
			// is never merged with earlier contents.
			target = new SvGachaLineup();
			// The value must be a dictionary; any other runtime type throws InvalidCastException.
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaLineup_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array wrapper for lineups; it follows the same allocate-then-fill pattern and the same
	/// empty-list and missing-key behavior as the banner array above.
	/// </summary>
	public static void ParseStructArray_SvGachaLineup(Dictionary<string, object> dictionary, string stName, ref SvGachaLineup[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvGachaLineup[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				target[index] = new SvGachaLineup();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvGachaLineup_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged wrapper for lineups; every cell is created fresh and parsed through the same Core
	/// routine.
	/// </summary>
	public static void ParseStructArrayArray_SvGachaLineup(Dictionary<string, object> dictionary, string stName, ref SvGachaLineup[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvGachaLineup[listArray.Count][];
			int indexArray = 0;
			foreach (List<object> list in listArray)
			{
				target[indexArray] = new SvGachaLineup[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					target[indexArray][index] = new SvGachaLineup();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvGachaLineup_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvGachaHero_Core(Dictionary<string, object> dictionary, ref SvGachaHero target, ref StringBuilder stringBuilder)
	{
		// Every hero field, including combat stats and cannon values, is read as an int in this
		// fixed order through the shared builder.
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
		ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
		ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
		ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
	}

	/// <summary>
	/// Reads one hero object from stName. The lineup Core routine uses it for its hero_data field.
	/// </summary>
	public static void ParseStruct_SvGachaHero(Dictionary<string, object> dictionary, string stName, ref SvGachaHero target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// A fresh record means that no earlier field values survive into the result.
			target = new SvGachaHero();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaHero_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array of heroes: the list length fixes the array length, and each element is parsed on a
	/// fresh instance.
	/// </summary>
	public static void ParseStructArray_SvGachaHero(Dictionary<string, object> dictionary, string stName, ref SvGachaHero[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvGachaHero[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				target[index] = new SvGachaHero();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvGachaHero_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged array of heroes, built one row at a time from the inner lists.
	/// </summary>
	public static void ParseStructArrayArray_SvGachaHero(Dictionary<string, object> dictionary, string stName, ref SvGachaHero[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvGachaHero[listArray.Count][];
			int indexArray = 0;
			foreach (List<object> list in listArray)
			{
				target[indexArray] = new SvGachaHero[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					target[indexArray][index] = new SvGachaHero();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvGachaHero_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvGachaState_Core(Dictionary<string, object> dictionary, ref SvGachaState target, ref StringBuilder stringBuilder)
	{
		// All six gacha state values, from point_type through ticket_id, are read as ints in this
		// order.
		ParseInt(dictionary, "point_type", ref target.point_type, ref stringBuilder);
		ParseInt(dictionary, "multi_num", ref target.multi_num, ref stringBuilder);
		ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
		ParseInt(dictionary, "discounted_point", ref target.discounted_point, ref stringBuilder);
		ParseInt(dictionary, "remain_count", ref target.remain_count, ref stringBuilder);
		ParseInt(dictionary, "ticket_id", ref target.ticket_id, ref stringBuilder);
	}

	/// <summary>
	/// Reads one state object from stName; a missing key leaves target unchanged and logs one line.
	/// </summary>
	public static void ParseStruct_SvGachaState(Dictionary<string, object> dictionary, string stName, ref SvGachaState target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvGachaState();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvGachaState_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array of states, built in the same allocate-then-fill way as the other array wrappers.
	/// </summary>
	public static void ParseStructArray_SvGachaState(Dictionary<string, object> dictionary, string stName, ref SvGachaState[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvGachaState[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				target[index] = new SvGachaState();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvGachaState_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged array of states; each inner list becomes its own row.
	/// </summary>
	public static void ParseStructArrayArray_SvGachaState(Dictionary<string, object> dictionary, string stName, ref SvGachaState[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvGachaState[listArray.Count][];
			int indexArray = 0;
			foreach (List<object> list in listArray)
			{
				target[indexArray] = new SvGachaState[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					target[indexArray][index] = new SvGachaState();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvGachaState_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvProductID_Core(Dictionary<string, object> dictionary, ref SvProductID target, ref StringBuilder stringBuilder)
	{
		// The product record mixes string, int and nested fields, and they are parsed in this
		// order, so any log lines appear in the same order.
		ParseString(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		ParseString(dictionary, "item_name", ref target.item_name, ref stringBuilder);
		ParseInt(dictionary, "add_cp", ref target.add_cp, ref stringBuilder);
		ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref stringBuilder);
		ParseInt(dictionary, "cp_free", ref target.cp_free, ref stringBuilder);
		ParseString(dictionary, "img_name", ref target.img_name, ref stringBuilder);
		// limited_item is a single nested record, parsed by ParseStruct_SvCpShopItemLimited below;
		// an absent key leaves the field as it was.
		ParseStruct_SvCpShopItemLimited(dictionary, "limited_item", ref target.limited_item, ref stringBuilder);
		// prizes is an array parsed by ParseStructArray_SvCpPrizepackData below. An empty list
		// yields a zero-length array, and an absent key leaves the field unchanged and logs one
		// line.
		ParseStructArray_SvCpPrizepackData(dictionary, "prizes", ref target.prizes, ref stringBuilder);
		ParseInt(dictionary, "prize_add_type", ref target.prize_add_type, ref stringBuilder);
		ParseInt(dictionary, "shopitem_type", ref target.shopitem_type, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
	}

	/// <summary>
	/// Reads one product object from stName and fills a new record from it.
	/// </summary>
	public static void ParseStruct_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvProductID();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvProductID_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array of products: each list entry must be a dictionary and becomes one fresh record.
	/// </summary>
	public static void ParseStructArray_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvProductID[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				target[index] = new SvProductID();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvProductID_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged array of products, built one row at a time with a fresh record in each cell.
	/// </summary>
	public static void ParseStructArrayArray_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvProductID[listArray.Count][];
			int indexArray = 0;
			foreach (List<object> list in listArray)
			{
				target[indexArray] = new SvProductID[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					target[indexArray][index] = new SvProductID();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvProductID_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvCpShopItemLimited_Core(Dictionary<string, object> dictionary, ref SvCpShopItemLimited target, ref StringBuilder stringBuilder)
	{
		// The limited-offer record holds one int flag and one message string.
		ParseInt(dictionary, "is_first_only", ref target.is_first_only, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
	}

	/// <summary>
	/// The product Core routine calls this to read the limited_item key.
	/// </summary>
	public static void ParseStruct_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvCpShopItemLimited();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCpShopItemLimited_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array of limited-offer records, sized from the list length.
	/// </summary>
	public static void ParseStructArray_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCpShopItemLimited[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				target[index] = new SvCpShopItemLimited();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvCpShopItemLimited_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged array of limited-offer records, built one row at a time from the inner lists.
	/// </summary>
	public static void ParseStructArrayArray_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvCpShopItemLimited[listArray.Count][];
			int indexArray = 0;
			foreach (List<object> list in listArray)
			{
				target[indexArray] = new SvCpShopItemLimited[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					target[indexArray][index] = new SvCpShopItemLimited();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvCpShopItemLimited_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvCpPrizepackData_Core(Dictionary<string, object> dictionary, ref SvCpPrizepackData target, ref StringBuilder stringBuilder)
	{
		// A prize entry holds three ints followed by a display string.
		ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
		ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
		ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
		ParseString(dictionary, "prize_name", ref target.prize_name, ref stringBuilder);
	}

	/// <summary>
	/// Reads one prize entry from stName into a fresh record.
	/// </summary>
	public static void ParseStruct_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvCpPrizepackData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCpPrizepackData_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// The product Core routine calls this for prizes, giving one record per entry in list order.
	/// </summary>
	public static void ParseStructArray_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCpPrizepackData[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				target[index] = new SvCpPrizepackData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvCpPrizepackData_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged array of prize entries; rows may have different lengths.
	/// </summary>
	public static void ParseStructArrayArray_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvCpPrizepackData[listArray.Count][];
			int indexArray = 0;
			foreach (List<object> list in listArray)
			{
				target[indexArray] = new SvCpPrizepackData[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					target[indexArray][index] = new SvCpPrizepackData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvCpPrizepackData_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvLandmarkAllData_Core(Dictionary<string, object> dictionary, ref SvLandmarkAllData target, ref StringBuilder stringBuilder)
	{
		// The landmark ids and both build timestamps are read as longs; the status, level and type
		// fields are ints.
		ParseLong(dictionary, "user_landmark_id", ref target.user_landmark_id, ref stringBuilder);
		ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "landmark_id", ref target.landmark_id, ref stringBuilder);
		// The build start and end times are kept as the raw long values from the response, with no
		// conversion here.
		ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
		ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
	}

	/// <summary>
	/// Reads one landmark object from stName into a fresh record.
	/// </summary>
	public static void ParseStruct_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvLandmarkAllData();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvLandmarkAllData_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array of landmarks, sized from the list and filled in order.
	/// </summary>
	public static void ParseStructArray_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvLandmarkAllData[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				target[index] = new SvLandmarkAllData();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvLandmarkAllData_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged array of landmarks, built one row at a time from the inner lists.
	/// </summary>
	public static void ParseStructArrayArray_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> listArray = (List<object>)dictionary[stName];
			target = new SvLandmarkAllData[listArray.Count][];
			int indexArray = 0;
			foreach (List<object> list in listArray)
			{
				target[indexArray] = new SvLandmarkAllData[list.Count];
				int index = 0;
				foreach (object o in list)
				{
					target[indexArray][index] = new SvLandmarkAllData();
					Dictionary<string, object> d = (Dictionary<string, object>)o;
					ParseStruct_SvLandmarkAllData_Core(d, ref target[indexArray][index], ref stringBuilder);
					index++;
				}
				indexArray++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	//===============================================
	private static void ParseStruct_SvLoginBonus_Core(Dictionary<string, object> dictionary, ref SvLoginBonus target, ref StringBuilder stringBuilder)
	{
		// A login bonus entry holds int fields plus reward_list, which is an array parsed by
		// ParseStructArray_SvItemData.
		ParseInt(dictionary, "seq_no", ref target.seq_no, ref stringBuilder);
		ParseInt(dictionary, "month", ref target.month, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		// Rewards are read between type and is_received; like the other fields, a missing
		// reward_list key is handled by the array helper itself.
		ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		ParseInt(dictionary, "is_received", ref target.is_received, ref stringBuilder);
		ParseInt(dictionary, "is_featured", ref target.is_featured, ref stringBuilder);
	}

	/// <summary>
	/// Reads one login bonus object from stName into a fresh record.
	/// </summary>
	public static void ParseStruct_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// A fresh record is created before parsing, so no earlier reward list or flags remain.
			target = new SvLoginBonus();
			Dictionary<string, object> d = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvLoginBonus_Core(d, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array of login bonus entries; this is the only collection form shown for this type.
	/// </summary>
	public static void ParseStructArray_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// The value must be a List<object> whose entries are all dictionaries, or a cast
			// throws.
			List<object> list = (List<object>)dictionary[stName];
			// The array length equals the entry count, for example a list of seven entries gives
			// slots 0 through 6.
			target = new SvLoginBonus[list.Count];
			int index = 0;
			foreach (object o in list)
			{
				// Each slot is given a new record before its fields are read.
				target[index] = new SvLoginBonus();
				Dictionary<string, object> d = (Dictionary<string, object>)o;
				ParseStruct_SvLoginBonus_Core(d, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			// A missing key leaves target unchanged and logs one line naming the key.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

}
