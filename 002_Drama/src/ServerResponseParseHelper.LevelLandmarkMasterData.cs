public partial class ServerResponseParseHelper {

  /// <summary>
  /// Builds a jagged array from a list of lists under stName. Each inner list becomes one row, and
  /// each row gets its own length. For example, [[a,b],[c]] gives target[0] with two elements and
  /// target[1] with one. Every element is filled by ParseStruct_SvShipData_Core.
  /// </summary>
  public static void ParseStructArrayArray_SvShipData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipData[][] target, ref System.Text.StringBuilder stringBuilder) {
    // The key check is the only validation done here. A present key whose value has the wrong
    // shape is not caught. It fails at the casts below instead of being logged.
    if(dictionary.ContainsKey(stName)) {
      // A value under stName that is not a List<object> makes this explicit cast throw
      // InvalidCastException. The exception propagates to the caller, and target is left as it
      // was.
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      // target is replaced outright, so an earlier array the caller passed in is dropped. If an
      // exception is thrown partway through the loop, target keeps this new array, and any rows
      // not yet reached stay null.
      target = new SvShipData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        // Each row is sized from its own inner list. An empty inner list gives a zero-length row
        // rather than a null one.
        target[i] = new SvShipData[list.Count];
        var j = 0;
        foreach(var item in list) {
          // The element is created before it is passed by ref. That way the Core parser only
          // assigns fields on an existing instance and never has to allocate one.
          target[i][j] = new SvShipData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          // The shared stringBuilder is handed down, so messages from every nested field parse
          // land in the same log as this method's own messages.
          ParseStruct_SvShipData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      // When the key is missing, target is not touched and keeps whatever value the caller passed
      // in. The only signal is this appended line. Callers must inspect the builder after parsing
      // if they need to detect the miss.
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Parses a list under stName into a map keyed by each element's id. If ids repeat, the later
  /// element wins. For example, ids 5, 7, 5 produce two entries, and key 5 holds the third element.
  /// </summary>
  public static void ParseStructDictionary_SvShipData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref System.Collections.Generic.Dictionary<int, SvShipData> target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      // A new dictionary replaces target rather than being merged into it. Entries from a previous
      // parse therefore do not survive.
      target = new System.Collections.Generic.Dictionary<int, SvShipData>();
      var i = 0;
      foreach(var item in list) {
        var tmp = new SvShipData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvShipData_Core(dic, ref tmp, ref stringBuilder);
        // The key is read only after the Core parser has filled tmp, so it is whatever id the
        // response supplied. The indexer assignment overwrites on a duplicate id instead of
        // throwing, as Add would.
        target[tmp.id] = tmp;
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Reads the fixed set of level keys from one level object in the order listed, using the same
  /// builder for every field. obj_list is the one field in this record parsed as an int array. The
  /// key strings must match the server's field names exactly, because they are the only link
  /// between the response and these fields.
  /// </summary>
  private static void ParseStruct_SvShipLevelData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvShipLevelData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
    ParseInt(dictionary, "req_drawings", ref target.req_drawings, ref stringBuilder);
    ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
    ParseIntArray(dictionary, "obj_list", ref target.obj_list, ref stringBuilder);
    ParseInt(dictionary, "gold_max", ref target.gold_max, ref stringBuilder);
    ParseInt(dictionary, "food_max", ref target.food_max, ref stringBuilder);
    ParseInt(dictionary, "plunder_gold_max", ref target.plunder_gold_max, ref stringBuilder);
    ParseInt(dictionary, "plunder_food_max", ref target.plunder_food_max, ref stringBuilder);
  }

  /// <summary>
  /// Parses a single nested object under stName into target. On a missing key it only logs and
  /// leaves target as it was.
  /// </summary>
  public static void ParseStruct_SvShipLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipLevelData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      // target is replaced before the cast on the next line. If that cast throws because the value
      // is not an object, target is already a fresh empty instance and not the caller's old value.
      target = new SvShipLevelData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      // The Core parser receives the nested dictionary, not the outer one. This means its keys
      // such as "level_id" are looked up one level down.
      ParseStruct_SvShipLevelData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Parses a flat list of level objects under stName into an array. Element order matches the
  /// response list, and each element is filled by the Core parser.
  /// </summary>
  public static void ParseStructArray_SvShipLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipLevelData[] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      // The array is sized from the list up front. An empty list produces a zero-length array, not
      // null, and no error line is logged.
      target = new SvShipLevelData[list.Count];
      var i = 0;
      foreach(var item in list) {
        // Each slot gets a new instance before the Core parser writes into it by ref.
        target[i] = new SvShipLevelData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvShipLevelData_Core(dic, ref target[i], ref stringBuilder);
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Builds the jagged form of the level records: the outer list gives the rows and each inner list
  /// gives that row's levels. Rows can have different lengths, and an empty inner list becomes a
  /// zero-length row.
  /// </summary>
  public static void ParseStructArrayArray_SvShipLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipLevelData[][] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvShipLevelData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        target[i] = new SvShipLevelData[list.Count];
        var j = 0;
        foreach(var item in list) {
          target[i][j] = new SvShipLevelData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          // Indexing target[i][j] by ref lets the Core parser write straight into the jagged array
          // slot with no copy-back step.
          ParseStruct_SvShipLevelData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Reads only two keys, level_id and req_exp, from one hero level object. Both go through
  /// ParseInt with the shared builder.
  /// </summary>
  private static void ParseStruct_SvHeroLevelData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvHeroLevelData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "req_exp", ref target.req_exp, ref stringBuilder);
  }

  /// <summary>
  /// Replaces target with a new instance and fills it from the object under stName. A missing key
  /// only appends a line to the builder.
  /// </summary>
  public static void ParseStruct_SvHeroLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvHeroLevelData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      target = new SvHeroLevelData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      ParseStruct_SvHeroLevelData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Parses a list of hero level objects into an array of the same length and order. Each element
  /// is filled in place by the Core parser.
  /// </summary>
  public static void ParseStructArray_SvHeroLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvHeroLevelData[] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvHeroLevelData[list.Count];
      var i = 0;
      foreach(var item in list) {
        target[i] = new SvHeroLevelData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvHeroLevelData_Core(dic, ref target[i], ref stringBuilder);
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged variant for hero levels: one row per inner list, each row sized to that list. For
  /// example, [[x],[y,z]] yields rows of length 1 and 2.
  /// </summary>
  public static void ParseStructArrayArray_SvHeroLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvHeroLevelData[][] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvHeroLevelData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        target[i] = new SvHeroLevelData[list.Count];
        var j = 0;
        foreach(var item in list) {
          target[i][j] = new SvHeroLevelData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          ParseStruct_SvHeroLevelData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Reads the four integer keys of one crew level object in a fixed order. Each lookup uses the
  /// nested dictionary it was given and the shared builder.
  /// </summary>
  private static void ParseStruct_SvCrewLevelData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvCrewLevelData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "req_food", ref target.req_food, ref stringBuilder);
    ParseInt(dictionary, "req_food_lv", ref target.req_food_lv, ref stringBuilder);
    ParseInt(dictionary, "req_food_fire", ref target.req_food_fire, ref stringBuilder);
  }

  /// <summary>
  /// Single-object form for crew levels. target is recreated only when stName is present.
  /// </summary>
  public static void ParseStruct_SvCrewLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvCrewLevelData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      target = new SvCrewLevelData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      ParseStruct_SvCrewLevelData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Array form for crew levels: output length equals the response list's length, and element i
  /// comes from list item i.
  /// </summary>
  public static void ParseStructArray_SvCrewLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvCrewLevelData[] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvCrewLevelData[list.Count];
      var i = 0;
      foreach(var item in list) {
        target[i] = new SvCrewLevelData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvCrewLevelData_Core(dic, ref target[i], ref stringBuilder);
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged form for crew levels. Outer and inner lengths come straight from the response lists, so
  /// no padding or trimming happens.
  /// </summary>
  public static void ParseStructArrayArray_SvCrewLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvCrewLevelData[][] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvCrewLevelData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        target[i] = new SvCrewLevelData[list.Count];
        var j = 0;
        foreach(var item in list) {
          target[i][j] = new SvCrewLevelData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          ParseStruct_SvCrewLevelData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One integer id plus two values read with ParseFloat. These coefficient fields are the only
  /// non-integer data in this record.
  /// </summary>
  private static void ParseStruct_SvCrewRarityData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvCrewRarityData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "rarity_id", ref target.rarity_id, ref stringBuilder);
    ParseFloat(dictionary, "level_up_coefficient", ref target.level_up_coefficient, ref stringBuilder);
    ParseFloat(dictionary, "fire_coefficient", ref target.fire_coefficient, ref stringBuilder);
  }

  /// <summary>
  /// Replaces target, then fills it from the nested object under stName. A missing key leaves
  /// target alone and logs the key name.
  /// </summary>
  public static void ParseStruct_SvCrewRarityData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvCrewRarityData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      target = new SvCrewRarityData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      ParseStruct_SvCrewRarityData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Array form for rarity records. Each list item must be a Dictionary&lt;string, object&gt;, or
  /// the cast in the loop throws.
  /// </summary>
  public static void ParseStructArray_SvCrewRarityData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvCrewRarityData[] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvCrewRarityData[list.Count];
      var i = 0;
      foreach(var item in list) {
        target[i] = new SvCrewRarityData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvCrewRarityData_Core(dic, ref target[i], ref stringBuilder);
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged form for rarity records, built row by row from the inner lists.
  /// </summary>
  public static void ParseStructArrayArray_SvCrewRarityData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvCrewRarityData[][] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvCrewRarityData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        target[i] = new SvCrewRarityData[list.Count];
        var j = 0;
        foreach(var item in list) {
          target[i][j] = new SvCrewRarityData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          ParseStruct_SvCrewRarityData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Reads one landmark's scalar fields, then its nested level list, all from the same dictionary.
  /// id is read first, and the keyed-dictionary form relies on it after this method returns.
  /// </summary>
  private static void ParseStruct_SvLandmarkData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvLandmarkData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
    ParseString(dictionary, "landmark_name", ref target.landmark_name, ref stringBuilder);
    ParseInt(dictionary, "can_levelup", ref target.can_levelup, ref stringBuilder);
    ParseInt(dictionary, "need_button", ref target.need_button, ref stringBuilder);
    ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
    // The nested "level" list goes through the array parser for landmark levels, so each landmark
    // carries its own level array. If a landmark has no "level" key, the line "convert error
    // level" is logged and its level field is left as it was.
    ParseStructArray_SvLandmarkLevelData(dictionary, "level", ref target.level, ref stringBuilder);
  }

  /// <summary>
  /// Single-object form for landmarks. The nested level array is parsed as part of the same call.
  /// </summary>
  public static void ParseStruct_SvLandmarkData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvLandmarkData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      target = new SvLandmarkData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      ParseStruct_SvLandmarkData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Array form for landmarks. Every element runs the full Core parser, including its nested level
  /// list, so parse cost grows with total levels, not just landmark count.
  /// </summary>
  public static void ParseStructArray_SvLandmarkData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvLandmarkData[] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvLandmarkData[list.Count];
      var i = 0;
      foreach(var item in list) {
        target[i] = new SvLandmarkData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvLandmarkData_Core(dic, ref target[i], ref stringBuilder);
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged form for landmarks. Each element still gets its nested level array through the Core
  /// parser.
  /// </summary>
  public static void ParseStructArrayArray_SvLandmarkData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvLandmarkData[][] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvLandmarkData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        target[i] = new SvLandmarkData[list.Count];
        var j = 0;
        foreach(var item in list) {
          target[i][j] = new SvLandmarkData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          ParseStruct_SvLandmarkData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Map form for landmarks, keyed by the id that the Core parser reads from each item. Duplicate
  /// ids keep the last item, and a new dictionary replaces any previous target.
  /// </summary>
  public static void ParseStructDictionary_SvLandmarkData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref System.Collections.Generic.Dictionary<int, SvLandmarkData> target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new System.Collections.Generic.Dictionary<int, SvLandmarkData>();
      var i = 0;
      foreach(var item in list) {
        var tmp = new SvLandmarkData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvLandmarkData_Core(dic, ref tmp, ref stringBuilder);
        // tmp is fully parsed, nested levels included, before it is stored. The map never holds a
        // half-filled landmark unless the Core parser itself leaves fields unset.
        target[tmp.id] = tmp;
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Reads one landmark level: four integers and one value read with ParseFloat, in the order
  /// listed.
  /// </summary>
  private static void ParseStruct_SvLandmarkLevelData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvLandmarkLevelData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
    ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
    ParseFloat(dictionary, "coefficient", ref target.coefficient, ref stringBuilder);
    ParseInt(dictionary, "additional", ref target.additional, ref stringBuilder);
  }

  /// <summary>
  /// Single-object form for landmark levels. target is recreated before the nested object is cast.
  /// </summary>
  public static void ParseStruct_SvLandmarkLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvLandmarkLevelData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      target = new SvLandmarkLevelData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      ParseStruct_SvLandmarkLevelData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Used by the landmark Core parser for its "level" key. Here stName is "level" and dictionary is
  /// the landmark object, not the top-level response.
  /// </summary>
  public static void ParseStructArray_SvLandmarkLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvLandmarkLevelData[] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvLandmarkLevelData[list.Count];
      var i = 0;
      foreach(var item in list) {
        target[i] = new SvLandmarkLevelData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvLandmarkLevelData_Core(dic, ref target[i], ref stringBuilder);
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged form for landmark levels, one row per inner list.
  /// </summary>
  public static void ParseStructArrayArray_SvLandmarkLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvLandmarkLevelData[][] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvLandmarkLevelData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        target[i] = new SvLandmarkLevelData[list.Count];
        var j = 0;
        foreach(var item in list) {
          target[i][j] = new SvLandmarkLevelData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          ParseStruct_SvLandmarkLevelData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Reads a ship object's id, name and has_effect, then its nested "level" list through the ship
  /// object level array parser. This mirrors the landmark structure.
  /// </summary>
  private static void ParseStruct_SvShipObjectData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvShipObjectData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
    ParseString(dictionary, "obj_name", ref target.obj_name, ref stringBuilder);
    ParseInt(dictionary, "has_effect", ref target.has_effect, ref stringBuilder);
    // A missing "level" key on one object logs "convert error level" and leaves that object's
    // level field as it was. The object's other fields are still parsed.
    ParseStructArray_SvShipObjectLevelData(dictionary, "level", ref target.level, ref stringBuilder);
  }

  public static void ParseStruct_SvShipObjectData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipObjectData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      target = new SvShipObjectData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      ParseStruct_SvShipObjectData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Array form for ship objects. Each element's nested level array is parsed during the same loop
  /// pass.
  /// </summary>
  public static void ParseStructArray_SvShipObjectData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipObjectData[] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvShipObjectData[list.Count];
      var i = 0;
      foreach(var item in list) {
        target[i] = new SvShipObjectData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvShipObjectData_Core(dic, ref target[i], ref stringBuilder);
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged form for ship objects. Row lengths follow the inner lists of the response.
  /// </summary>
  public static void ParseStructArrayArray_SvShipObjectData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipObjectData[][] target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list0 = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new SvShipObjectData[list0.Count][];
      var i = 0;
      foreach(var li in list0) {
        var list = ((System.Collections.Generic.List<object>)li);
        target[i] = new SvShipObjectData[list.Count];
        var j = 0;
        foreach(var item in list) {
          target[i][j] = new SvShipObjectData();
          var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
          ParseStruct_SvShipObjectData_Core(dic, ref target[i][j], ref stringBuilder);
          j++;
        }
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Map form for ship objects, keyed by id after each item is parsed. With ids 3, 3 in the
  /// response, only the second object remains under key 3.
  /// </summary>
  public static void ParseStructDictionary_SvShipObjectData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref System.Collections.Generic.Dictionary<int, SvShipObjectData> target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      var list = ((System.Collections.Generic.List<object>)dictionary[stName]);
      target = new System.Collections.Generic.Dictionary<int, SvShipObjectData>();
      var i = 0;
      foreach(var item in list) {
        var tmp = new SvShipObjectData();
        var dic = ((System.Collections.Generic.Dictionary<string, object>)item);
        ParseStruct_SvShipObjectData_Core(dic, ref tmp, ref stringBuilder);
        // The indexer assignment keeps duplicates from throwing; the earlier object with the same
        // id is silently replaced.
        target[tmp.id] = tmp;
        i++;
      }
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Reads one ship object level: six integers, then pasivCoeff and spportCoeff with ParseFloat.
  /// The key strings are spelled exactly as the fields are named.
  /// </summary>
  private static void ParseStruct_SvShipObjectLevelData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SvShipObjectLevelData target, ref System.Text.StringBuilder stringBuilder) {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
    ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
    ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
    ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
    ParseInt(dictionary, "add_ammo", ref target.add_ammo, ref stringBuilder);
    ParseFloat(dictionary, "pasivCoeff", ref target.pasivCoeff, ref stringBuilder);
    ParseFloat(dictionary, "spportCoeff", ref target.spportCoeff, ref stringBuilder);
  }

  /// <summary>
  /// Single-object form for ship object levels. It replaces target and parses the object under
  /// stName, or logs the key name if it is absent.
  /// </summary>
  public static void ParseStruct_SvShipObjectLevelData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SvShipObjectLevelData target, ref System.Text.StringBuilder stringBuilder) {
    if(dictionary.ContainsKey(stName)) {
      target = new SvShipObjectLevelData();
      var dic = ((System.Collections.Generic.Dictionary<string, object>)dictionary[stName]);
      ParseStruct_SvShipObjectLevelData_Core(dic, ref target, ref stringBuilder);
    }
    else {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

}
