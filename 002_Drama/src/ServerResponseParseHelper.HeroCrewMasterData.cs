/*
 * Converts response data that has already been decoded into string-keyed dictionaries and object
 * lists into hero and crew master-data records. Each record type has a private Core method that
 * fills one existing instance field by field. Public wrappers look up a key in a parent
 * dictionary, cast its value to one dictionary, a list, or a list of lists, create fresh instances
 * and pass each one to Core. A missing key never throws: it appends "convert error" plus the key
 * to the shared StringBuilder and leaves the target as it was, so one builder collects every
 * problem across nested calls. A value of the wrong shape fails with a cast exception instead.
 */
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Fills a jagged array from a list of lists of dictionaries. For example, [[a,b],[c]] becomes
	/// an outer array of length 2 whose rows have lengths 2 and 1. Each element is created and
	/// stored, then filled in place by the SkillOneData Core parser through a ref to its slot.
	/// </summary>
	public static void ParseStructArrayArray_SkillOneData(Dictionary<string, object> dictionary, string stName, ref SkillOneData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		// The key test comes before any allocation, so when the key is missing the caller's
		// existing array is kept unchanged and only a log line is added.
		if (dictionary.ContainsKey(stName))
		{
			// Throws InvalidCastException if the value is not a List<object>. A null value passes
			// the cast and then fails with NullReferenceException on Count.
			List<object> list = (List<object>)dictionary[stName];
			// The outer array is sized from the list before any element is read, so an empty list
			// gives a zero-length array that replaces whatever the target held before.
			target = new SkillOneData[list.Count][];
			int num = 0;
			foreach (object item in list)
			{
				// Each outer item must itself be a list. Rows are sized independently, so the
				// result can be ragged and no row length is checked against another.
				List<object> list2 = (List<object>)item;
				target[num] = new SkillOneData[list2.Count];
				int num2 = 0;
				foreach (object item2 in list2)
				{
					// The new instance goes into the slot before parsing, so Core writes through a
					// ref into the array element itself and not into a temporary copy.
					target[num][num2] = new SkillOneData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
					// Field errors from this element go into the same builder as errors for
					// stName, so one builder holds the whole conversion log.
					ParseStruct_SkillOneData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
					num2++;
				}
				num++;
			}
		}
		else
		{
			// The message holds only the marker and the key name, not the parent record. The
			// caller carries on with its remaining fields after this line is logged.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads three skill fields from one record dictionary into a target that is already allocated.
	/// It neither creates the instance nor checks its dictionary, so every caller allocates first.
	/// Per-field lookups and any failures are left to the shared ParseInt and ParseString helpers.
	/// </summary>
	private static void ParseStruct_SvHeroSkillData_Core(Dictionary<string, object> dictionary, ref SvHeroSkillData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
	}

	/// <summary>
	/// Parses one nested skill object stored under stName. The target is replaced by a new instance
	/// only when the key exists, so nothing from an earlier value survives into a successful parse.
	/// </summary>
	public static void ParseStruct_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref SvHeroSkillData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvHeroSkillData();
			// The value must be a Dictionary<string, object>. A list or a scalar stored under this
			// key throws at this cast.
			Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHeroSkillData_Core(dictionary2, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Same list walk as the jagged form but one level deep: list item i becomes target[i], so
	/// server order is kept.
	/// </summary>
	public static void ParseStructArray_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref SvHeroSkillData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// The array length equals the list count, and num advances once per foreach step, so
			// every slot is written exactly once.
			target = new SvHeroSkillData[list.Count];
			int num = 0;
			foreach (object item in list)
			{
				target[num] = new SvHeroSkillData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroSkillData_Core(dictionary2, ref target[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two-level form for skill data. The output shape follows the input exactly, with no
	/// flattening.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref SvHeroSkillData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroSkillData[list.Count][];
			int num = 0;
			foreach (object item in list)
			{
				List<object> list2 = (List<object>)item;
				target[num] = new SvHeroSkillData[list2.Count];
				int num2 = 0;
				foreach (object item2 in list2)
				{
					target[num][num2] = new SvHeroSkillData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
					ParseStruct_SvHeroSkillData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
					num2++;
				}
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds an id-keyed lookup from a list of skill records. The key is read from the id that
	/// Core has just filled, so parsing must finish before the insert.
	/// </summary>
	public static void ParseStructDictionary_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroSkillData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// A fresh dictionary replaces the target, so entries from an earlier call are
			// discarded, not merged.
			target = new Dictionary<int, SvHeroSkillData>();
			int num = 0;
			foreach (object item in list)
			{
				SvHeroSkillData svHeroSkillData = new SvHeroSkillData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroSkillData_Core(dictionary2, ref svHeroSkillData, ref stringBuilder);
				// Uses the indexer, not Add, so a repeated id silently overwrites the earlier
				// record. For ids 3, 5, 3 the result has two keys, and key 3 maps to the third
				// record.
				target[svHeroSkillData.id] = svHeroSkillData;
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads ten personal-record fields, both ints and strings. Each field is looked up by its own
	/// key, so the order only decides the order of error lines in the builder.
	/// </summary>
	private static void ParseStruct_SvHeroPersonalData_Core(Dictionary<string, object> dictionary, ref SvHeroPersonalData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "encount_drama", ref target.encount_drama, ref stringBuilder);
		ParseInt(dictionary, "awaken_level", ref target.awaken_level, ref stringBuilder);
		ParseString(dictionary, "awaken_drama", ref target.awaken_drama, ref stringBuilder);
		ParseInt(dictionary, "awaken_start_quest_id", ref target.awaken_start_quest_id, ref stringBuilder);
		ParseInt(dictionary, "name_text_id", ref target.name_text_id, ref stringBuilder);
		ParseString(dictionary, "nickname", ref target.nickname, ref stringBuilder);
		ParseString(dictionary, "nickname_awakening", ref target.nickname_awakening, ref stringBuilder);
		ParseString(dictionary, "description", ref target.description, ref stringBuilder);
		ParseInt(dictionary, "is_story_chara", ref target.is_story_chara, ref stringBuilder);
	}

	/// <summary>
	/// Single nested personal record, with the same contract as the other single-object wrappers:
	/// replace the target when the key is present, log and keep it when the key is absent.
	/// </summary>
	public static void ParseStruct_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref SvHeroPersonalData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvHeroPersonalData();
			Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHeroPersonalData_Core(dictionary2, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// List of personal records into a flat array in server order. An empty list yields an empty
	/// array, not null.
	/// </summary>
	public static void ParseStructArray_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref SvHeroPersonalData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroPersonalData[list.Count];
			int num = 0;
			foreach (object item in list)
			{
				target[num] = new SvHeroPersonalData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroPersonalData_Core(dictionary2, ref target[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged personal-record array. Each inner list must hold dictionaries, and a non-dictionary
	/// item throws at its cast.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref SvHeroPersonalData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroPersonalData[list.Count][];
			int num = 0;
			foreach (object item in list)
			{
				List<object> list2 = (List<object>)item;
				target[num] = new SvHeroPersonalData[list2.Count];
				int num2 = 0;
				foreach (object item2 in list2)
				{
					target[num][num2] = new SvHeroPersonalData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
					ParseStruct_SvHeroPersonalData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
					num2++;
				}
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Keyed by the parsed id, like the other dictionary builders. A repeated id keeps only the
	/// last record with that id.
	/// </summary>
	public static void ParseStructDictionary_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroPersonalData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvHeroPersonalData>();
			int num = 0;
			foreach (object item in list)
			{
				SvHeroPersonalData svHeroPersonalData = new SvHeroPersonalData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroPersonalData_Core(dictionary2, ref svHeroPersonalData, ref stringBuilder);
				// The id is taken after Core runs, so the key is whatever value Core left in the
				// id field.
				target[svHeroPersonalData.id] = svHeroPersonalData;
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Combines a scalar with a nested array. The "level" records come from a separate array parser
	/// that reads the same record dictionary and shares the builder, so its errors interleave with
	/// this record's own.
	/// </summary>
	private static void ParseStruct_SvHeroGrowthTypeData_Core(Dictionary<string, object> dictionary, ref SvHeroGrowthTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
		ParseStructArray_SvHeroLevelData(dictionary, "level", ref target.level, ref stringBuilder);
	}

	/// <summary>
	/// Single growth-type record. Its nested level array is built inside Core, so a malformed level
	/// entry throws from inside this call.
	/// </summary>
	public static void ParseStruct_SvHeroGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvHeroGrowthTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvHeroGrowthTypeData();
			Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHeroGrowthTypeData_Core(dictionary2, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array of growth-type records. Each element triggers its own nested level-array parse, so
	/// cost grows with the total number of level entries.
	/// </summary>
	public static void ParseStructArray_SvHeroGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvHeroGrowthTypeData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroGrowthTypeData[list.Count];
			int num = 0;
			foreach (object item in list)
			{
				target[num] = new SvHeroGrowthTypeData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroGrowthTypeData_Core(dictionary2, ref target[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged growth-type array. There is one Core call per inner item, each with its own nested
	/// level parse.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvHeroGrowthTypeData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroGrowthTypeData[list.Count][];
			int num = 0;
			foreach (object item in list)
			{
				List<object> list2 = (List<object>)item;
				target[num] = new SvHeroGrowthTypeData[list2.Count];
				int num2 = 0;
				foreach (object item2 in list2)
				{
					target[num][num2] = new SvHeroGrowthTypeData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
					ParseStruct_SvHeroGrowthTypeData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
					num2++;
				}
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads eleven rarity fields. The choice of ParseInt or ParseFloat for each key fixes that
	/// field's type here, so a key that moves between int and float must be changed in this list as
	/// well.
	/// </summary>
	private static void ParseStruct_SvHeroRarityData_Core(Dictionary<string, object> dictionary, ref SvHeroRarityData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "levelcap", ref target.levelcap, ref stringBuilder);
		ParseFloat(dictionary, "material_coefficient", ref target.material_coefficient, ref stringBuilder);
		ParseInt(dictionary, "evolve_req_resource", ref target.evolve_req_resource, ref stringBuilder);
		ParseInt(dictionary, "evolve_req_num", ref target.evolve_req_num, ref stringBuilder);
		ParseFloat(dictionary, "atk_coefficient", ref target.atk_coefficient, ref stringBuilder);
		ParseFloat(dictionary, "hp_coefficient", ref target.hp_coefficient, ref stringBuilder);
		ParseFloat(dictionary, "cannon_skill_coefficient", ref target.cannon_skill_coefficient, ref stringBuilder);
		ParseFloat(dictionary, "cannon_interval_coefficient", ref target.cannon_interval_coefficient, ref stringBuilder);
		ParseInt(dictionary, "init_slot_num", ref target.init_slot_num, ref stringBuilder);
		ParseInt(dictionary, "max_slot_num", ref target.max_slot_num, ref stringBuilder);
	}

	/// <summary>
	/// Single rarity record. When the key is missing the target is left unchanged and only the log
	/// line is added.
	/// </summary>
	public static void ParseStruct_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref SvHeroRarityData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvHeroRarityData();
			Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHeroRarityData_Core(dictionary2, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Rarity records into an array in server order. Array index and record id are independent, so
	/// lookups by id need the dictionary form.
	/// </summary>
	public static void ParseStructArray_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref SvHeroRarityData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroRarityData[list.Count];
			int num = 0;
			foreach (object item in list)
			{
				target[num] = new SvHeroRarityData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroRarityData_Core(dictionary2, ref target[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged rarity array, with rows sized from each inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref SvHeroRarityData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroRarityData[list.Count][];
			int num = 0;
			foreach (object item in list)
			{
				List<object> list2 = (List<object>)item;
				target[num] = new SvHeroRarityData[list2.Count];
				int num2 = 0;
				foreach (object item2 in list2)
				{
					target[num][num2] = new SvHeroRarityData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
					ParseStruct_SvHeroRarityData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
					num2++;
				}
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds a rarity lookup keyed by id. If a record yields the same id as an earlier one, it
	/// replaces that entry.
	/// </summary>
	public static void ParseStructDictionary_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroRarityData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvHeroRarityData>();
			int num = 0;
			foreach (object item in list)
			{
				SvHeroRarityData svHeroRarityData = new SvHeroRarityData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroRarityData_Core(dictionary2, ref svHeroRarityData, ref stringBuilder);
				target[svHeroRarityData.id] = svHeroRarityData;
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the id and four float coefficients of an evolution record. Every value other than the
	/// id goes through ParseFloat.
	/// </summary>
	private static void ParseStruct_SvHeroEvolutionData_Core(Dictionary<string, object> dictionary, ref SvHeroEvolutionData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseFloat(dictionary, "atk_coefficient", ref target.atk_coefficient, ref stringBuilder);
		ParseFloat(dictionary, "hp_coefficient", ref target.hp_coefficient, ref stringBuilder);
		ParseFloat(dictionary, "cannon_skill_coefficient", ref target.cannon_skill_coefficient, ref stringBuilder);
		ParseFloat(dictionary, "cannon_interval_coefficient", ref target.cannon_interval_coefficient, ref stringBuilder);
	}

	/// <summary>
	/// Single evolution record, replaced only when stName is present.
	/// </summary>
	public static void ParseStruct_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref SvHeroEvolutionData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvHeroEvolutionData();
			Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvHeroEvolutionData_Core(dictionary2, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Evolution records into an array. The slot is assigned before Core so the ref targets the
	/// stored element.
	/// </summary>
	public static void ParseStructArray_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref SvHeroEvolutionData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroEvolutionData[list.Count];
			int num = 0;
			foreach (object item in list)
			{
				target[num] = new SvHeroEvolutionData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroEvolutionData_Core(dictionary2, ref target[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged evolution array. An outer item that is not a list throws at its cast.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref SvHeroEvolutionData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvHeroEvolutionData[list.Count][];
			int num = 0;
			foreach (object item in list)
			{
				List<object> list2 = (List<object>)item;
				target[num] = new SvHeroEvolutionData[list2.Count];
				int num2 = 0;
				foreach (object item2 in list2)
				{
					target[num][num2] = new SvHeroEvolutionData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
					ParseStruct_SvHeroEvolutionData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
					num2++;
				}
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Evolution lookup keyed by id. The last record wins on duplicate ids, and an empty list gives
	/// an empty dictionary.
	/// </summary>
	public static void ParseStructDictionary_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroEvolutionData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvHeroEvolutionData>();
			int num = 0;
			foreach (object item in list)
			{
				SvHeroEvolutionData svHeroEvolutionData = new SvHeroEvolutionData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvHeroEvolutionData_Core(dictionary2, ref svHeroEvolutionData, ref stringBuilder);
				target[svHeroEvolutionData.id] = svHeroEvolutionData;
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads eight integer crew fields. The growth_type value is stored as a plain int, and nothing
	/// here joins it to the growth-type records.
	/// </summary>
	private static void ParseStruct_SvCrewData_Core(Dictionary<string, object> dictionary, ref SvCrewData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "crew_type_id", ref target.crew_type_id, ref stringBuilder);
		ParseInt(dictionary, "unit_type_id", ref target.unit_type_id, ref stringBuilder);
		ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
		ParseInt(dictionary, "init_hp", ref target.init_hp, ref stringBuilder);
		ParseInt(dictionary, "max_hp", ref target.max_hp, ref stringBuilder);
		ParseInt(dictionary, "init_atk", ref target.init_atk, ref stringBuilder);
		ParseInt(dictionary, "max_atk", ref target.max_atk, ref stringBuilder);
	}

	/// <summary>
	/// Single crew record from a nested object. A missing key leaves the caller's value unchanged.
	/// </summary>
	public static void ParseStruct_SvCrewData(Dictionary<string, object> dictionary, string stName, ref SvCrewData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvCrewData();
			Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCrewData_Core(dictionary2, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Crew records into an array in server order, with one Core call per item.
	/// </summary>
	public static void ParseStructArray_SvCrewData(Dictionary<string, object> dictionary, string stName, ref SvCrewData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewData[list.Count];
			int num = 0;
			foreach (object item in list)
			{
				target[num] = new SvCrewData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvCrewData_Core(dictionary2, ref target[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged crew array. Each row length comes from its own inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewData(Dictionary<string, object> dictionary, string stName, ref SvCrewData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewData[list.Count][];
			int num = 0;
			foreach (object item in list)
			{
				List<object> list2 = (List<object>)item;
				target[num] = new SvCrewData[list2.Count];
				int num2 = 0;
				foreach (object item2 in list2)
				{
					target[num][num2] = new SvCrewData();
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
					ParseStruct_SvCrewData_Core(dictionary2, ref target[num][num2], ref stringBuilder);
					num2++;
				}
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Crew lookup keyed by id. Insert order follows the list, and a later duplicate id overwrites
	/// an earlier one.
	/// </summary>
	public static void ParseStructDictionary_SvCrewData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvCrewData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvCrewData>();
			int num = 0;
			foreach (object item in list)
			{
				SvCrewData svCrewData = new SvCrewData();
				Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
				ParseStruct_SvCrewData_Core(dictionary2, ref svCrewData, ref stringBuilder);
				target[svCrewData.id] = svCrewData;
				num++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Crew growth type has the same shape as the hero version, but its "level" list goes through
	/// the crew level-array parser, which shares this record's dictionary and builder.
	/// </summary>
	private static void ParseStruct_SvCrewGrowthTypeData_Core(Dictionary<string, object> dictionary, ref SvCrewGrowthTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
		ParseStructArray_SvCrewLevelData(dictionary, "level", ref target.level, ref stringBuilder);
	}

	/// <summary>
	/// Single crew growth-type record. The nested level parse runs inside Core after the new
	/// instance is assigned.
	/// </summary>
	public static void ParseStruct_SvCrewGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewGrowthTypeData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			target = new SvCrewGrowthTypeData();
			Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCrewGrowthTypeData_Core(dictionary2, ref target, ref stringBuilder);
		}
		else
		{
			// Logged like every other missing key, and parsing of the parent's remaining fields
			// goes on.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
