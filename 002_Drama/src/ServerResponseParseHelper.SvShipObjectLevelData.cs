/*
 * Fills SvShipObjectLevelData arrays, flat or jagged, from the list stored under stName in a
 * decoded server response. Both routines cast the found value to a list, create a new instance for
 * every element and delegate field reading to ParseStruct_SvShipObjectLevelData_Core. A missing
 * key adds a "convert error" line to the shared StringBuilder and leaves target as it was.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    public static void ParseStructArray_SvShipObjectLevelData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipObjectLevelData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // The length equals list.Count, so an empty list gives a zero-length array. Elements
            // are written in list order as i advances.
            target=new SvShipObjectLevelData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvShipObjectLevelData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvShipObjectLevelData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvShipObjectLevelData(Dictionary<string,System.Object> dictionary,string stName,ref SvShipObjectLevelData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // For [[a],[b,c]], target has length 2, with target[0] of length 1 and target[1] of
            // length 2, each filled in order by j.
            target=new SvShipObjectLevelData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvShipObjectLevelData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvShipObjectLevelData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvShipObjectLevelData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            // The log receives the missing outer key name; target is not reassigned on this path.
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
