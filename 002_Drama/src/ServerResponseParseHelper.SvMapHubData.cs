/*
 * Converts decoded response entries into SvMapHubData, following the same lookup, cast and fill
 * steps as the other parse helpers in this partial class. The single, array and jagged-array
 * routines differ only in how many container levels they unwrap before handing each element
 * dictionary to ParseStruct_SvMapHubData_Core. Absent keys are reported as text in the shared
 * StringBuilder.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Copies the four integer fields and the two product amounts, plus title_text through
    /// ParseString, from one element dictionary into target by ref.
    /// </summary>
    static void ParseStruct_SvMapHubData_Core(Dictionary<string,System.Object> dictionary,ref SvMapHubData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"area_id",ref target.area_id,ref stringBuilder);
        ParseInt(dictionary,"hub_id",ref target.hub_id,ref stringBuilder);
        ParseInt(dictionary,"type",ref target.type,ref stringBuilder);
        ParseString(dictionary,"title_text",ref target.title_text,ref stringBuilder);
        ParseInt(dictionary,"product_gold",ref target.product_gold,ref stringBuilder);
        ParseInt(dictionary,"product_food",ref target.product_food,ref stringBuilder);
    }
    public static void ParseStruct_SvMapHubData(Dictionary<string,System.Object> dictionary,string stName,ref SvMapHubData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // The target is replaced only when stName is present, so a missing key leaves the
            // caller's previous value in place.
            target=new SvMapHubData();
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvMapHubData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArray_SvMapHubData(Dictionary<string,System.Object> dictionary,string stName,ref SvMapHubData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // Elements are written at index i in list order. For a list of two hub entries,
            // target[0] and target[1] are filled, and i ends at 2.
            target=new SvMapHubData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvMapHubData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvMapHubData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvMapHubData(Dictionary<string,System.Object> dictionary,string stName,ref SvMapHubData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // Each inner list sets the length of its own row, so rows may differ in size, and an
            // empty inner list gives an empty row.
            target=new SvMapHubData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvMapHubData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvMapHubData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvMapHubData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            // The log line names the outer key that was missing, not any field inside the
            // elements.
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
