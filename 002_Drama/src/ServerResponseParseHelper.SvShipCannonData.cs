/*
 * Converts decoded response entries into SvShipCannonData, whose level field is itself an array
 * parsed by ParseStructArray_SvShipCannonLevelData. The single, array and jagged-array routines
 * follow the same lookup, cast and fill steps as the other parse helpers. One more routine
 * collects the parsed cannons into a dictionary keyed by id. Every call, including the nested
 * level parse, writes to the same StringBuilder, so one log covers the whole tree.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Reads id and cannon_name, then hands the same element dictionary to the level-array parser
    /// under the key "level". That parser allocates a fresh array for target.level when the key
    /// exists, or logs "convert error level" when it does not.
    /// </summary>
    static void ParseStruct_SvShipCannonData_Core(Dictionary<string,System.Object> dictionary,ref SvShipCannonData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"id",ref target.id,ref stringBuilder);
        ParseString(dictionary,"cannon_name",ref target.cannon_name,ref stringBuilder);
        // The nested call receives this element's dictionary, not the outer one, so "level" is
        // looked up inside each cannon entry.
        ParseStructArray_SvShipCannonLevelData(dictionary,"level",ref target.level,ref stringBuilder);
    }
    public static void ParseStruct_SvShipCannonData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipCannonData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // A new object is created before filling, so level and the other fields start from
            // defaults for each parse.
            target=new SvShipCannonData();
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvShipCannonData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArray_SvShipCannonData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipCannonData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // The array size comes from list.Count, and elements are filled in list order through
            // index i.
            target=new SvShipCannonData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvShipCannonData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvShipCannonData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvShipCannonData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipCannonData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // Each row is sized from its own inner list, so rows of different lengths are kept as
            // given.
            target=new SvShipCannonData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvShipCannonData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvShipCannonData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvShipCannonData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructDictionary_SvShipCannonData(Dictionary<string,System.Object> dictionary,string stName,ref Dictionary<int,SvShipCannonData> target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // A new dictionary replaces target whenever the key exists; an empty list gives an
            // empty dictionary, not null.
            target=new Dictionary<int,SvShipCannonData>();
            int i=0;
            foreach(System.Object obj in list){
                SvShipCannonData structSvShipCannonData=new SvShipCannonData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                // The element is fully parsed, id included, before it is stored, because the key
                // below reads the parsed id.
                ParseStruct_SvShipCannonData_Core(structDictionary,ref structSvShipCannonData,ref stringBuilder);
                // Assigning through the indexer means a repeated id overwrites the earlier entry.
                // Two cannons with id 5 leave only the later one, so the count can be smaller than
                // the list length.
                target[structSvShipCannonData.id]=structSvShipCannonData;
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
