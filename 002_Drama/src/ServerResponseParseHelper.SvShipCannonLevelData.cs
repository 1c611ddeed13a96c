/*
 * Parses SvShipCannonLevelData, the per-level figures of a ship cannon, from a decoded server
 * response. The flat-array routine here is the one the cannon parser calls for each cannon's
 * "level" list. Every routine locates stName, casts the value to a dictionary or list, allocates
 * fresh instances and passes element dictionaries to ParseStruct_SvShipCannonLevelData_Core.
 * Missing top-level keys are logged to the shared StringBuilder.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Reads three integers (level_id, atk, ammo_init), six floats for reload time and the search
    /// and random ranges, and finally attack_frame as an integer. Each value is written directly
    /// into target.
    /// </summary>
    static void ParseStruct_SvShipCannonLevelData_Core(Dictionary<string,System.Object> dictionary,ref SvShipCannonLevelData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"level_id",ref target.level_id,ref stringBuilder);
        ParseInt(dictionary,"atk",ref target.atk,ref stringBuilder);
        ParseInt(dictionary,"ammo_init",ref target.ammo_init,ref stringBuilder);
        ParseFloat(dictionary,"reload_sec",ref target.reload_sec,ref stringBuilder);
        ParseFloat(dictionary,"search_range_out",ref target.search_range_out,ref stringBuilder);
        ParseFloat(dictionary,"search_range_in",ref target.search_range_in,ref stringBuilder);
        ParseFloat(dictionary,"search_range_height",ref target.search_range_height,ref stringBuilder);
        ParseFloat(dictionary,"search_range_low",ref target.search_range_low,ref stringBuilder);
        ParseFloat(dictionary,"random_range",ref target.random_range,ref stringBuilder);
        ParseInt(dictionary,"attack_frame",ref target.attack_frame,ref stringBuilder);
    }
    public static void ParseStruct_SvShipCannonLevelData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipCannonLevelData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // The instance is created only after the key check passes, so an absent key keeps the
            // caller's value.
            target=new SvShipCannonLevelData();
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvShipCannonLevelData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArray_SvShipCannonLevelData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipCannonLevelData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // Called with a cannon entry's dictionary and "level", this sizes the level array from
            // that entry's list. An entry with three levels yields indices 0 to 2.
            target=new SvShipCannonLevelData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvShipCannonLevelData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvShipCannonLevelData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvShipCannonLevelData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipCannonLevelData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // The outer array gets one slot per inner list; each slot is then sized by that list's
            // own count.
            target=new SvShipCannonLevelData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvShipCannonLevelData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvShipCannonLevelData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvShipCannonLevelData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            // The message names only the outer key that was missing.
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
