/*
 * Turns one entry of a decoded server response into SvMapData values: a single object, a flat
 * array or a jagged array. Each public routine looks up stName in the outer dictionary and casts
 * the value to the container shape it expects. It then allocates fresh targets and passes every
 * element dictionary to ParseStruct_SvMapData_Core. All routines write to one StringBuilder passed
 * by reference, so a missing key becomes a line of text the caller can inspect afterwards.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Fills four integer fields and nine float ratio fields, each looked up by its own key through
    /// ParseInt or ParseFloat. Because target is passed by ref, the caller's variable or array slot
    /// is filled in place.
    /// </summary>
    static void ParseStruct_SvMapData_Core(Dictionary<string,System.Object> dictionary,ref SvMapData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"area_id",ref target.area_id,ref stringBuilder);
        ParseInt(dictionary,"is_enable",ref target.is_enable,ref stringBuilder);
        ParseInt(dictionary,"is_hard_mode",ref target.is_hard_mode,ref stringBuilder);
        ParseInt(dictionary,"base_area",ref target.base_area,ref stringBuilder);
        ParseFloat(dictionary,"ship_hp_ratio",ref target.ship_hp_ratio,ref stringBuilder);
        ParseFloat(dictionary,"ship_atk_ratio",ref target.ship_atk_ratio,ref stringBuilder);
        ParseFloat(dictionary,"hero_hp_ratio",ref target.hero_hp_ratio,ref stringBuilder);
        ParseFloat(dictionary,"hero_atk_ratio",ref target.hero_atk_ratio,ref stringBuilder);
        ParseFloat(dictionary,"hero_cannon_skill_ratio",ref target.hero_cannon_skill_ratio,ref stringBuilder);
        ParseFloat(dictionary,"hero_cannon_interval_ratio",ref target.hero_cannon_interval_ratio,ref stringBuilder);
        ParseFloat(dictionary,"exp_ratio",ref target.exp_ratio,ref stringBuilder);
        ParseFloat(dictionary,"reward_ratio",ref target.reward_ratio,ref stringBuilder);
        ParseFloat(dictionary,"power_ratio",ref target.power_ratio,ref stringBuilder);
    }
    public static void ParseStruct_SvMapData(Dictionary<string,System.Object> dictionary,string stName,ref SvMapData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // A new instance is created only when the key exists; on the else path target keeps
            // whatever the caller passed in.
            target=new SvMapData();
            // The value must already be a string-keyed dictionary; any other runtime type makes
            // this cast throw InvalidCastException rather than writing to the log.
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvMapData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            // A missing key adds one line to the shared log and changes nothing else.
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArray_SvMapData(Dictionary<string,System.Object> dictionary,string stName,ref SvMapData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // The array length follows the list count, so an empty list gives a zero-length array,
            // not null. Three entries fill indices 0 to 2 in list order.
            target=new SvMapData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvMapData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvMapData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvMapData(Dictionary<string,System.Object> dictionary,string stName,ref SvMapData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // The outer length is the number of inner lists. For [[a,b],[c]], target gets length
            // 2, then target[0] gets length 2 and target[1] gets length 1, so each row keeps its
            // own size.
            target=new SvMapData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvMapData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvMapData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvMapData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
