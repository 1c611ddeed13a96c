/*
 * Reads one SvScoutLineupData object from the dictionary value under stName by casting it and
 * filling five integer fields through ParseInt. A missing key is logged to the shared
 * StringBuilder and leaves target unchanged.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Fills id, category type, resource type, group_id and price, each as an integer read by its
    /// own key.
    /// </summary>
    static void ParseStruct_SvScoutLineupData_Core(Dictionary<string,System.Object> dictionary,ref SvScoutLineupData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"id",ref target.id,ref stringBuilder);
        ParseInt(dictionary,"scout_category_type",ref target.scout_category_type,ref stringBuilder);
        ParseInt(dictionary,"resource_type",ref target.resource_type,ref stringBuilder);
        ParseInt(dictionary,"group_id",ref target.group_id,ref stringBuilder);
        ParseInt(dictionary,"price",ref target.price,ref stringBuilder);
    }
    public static void ParseStruct_SvScoutLineupData(Dictionary<string,System.Object> dictionary,string stName,ref SvScoutLineupData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // A new instance is assigned only when the key is found.
            target=new SvScoutLineupData();
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvScoutLineupData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
