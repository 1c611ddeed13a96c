/*
 * Builds SvResourceCpRateData values, each holding a resource and a cp integer, from a decoded
 * server response. The public routines find stName and unwrap zero, one or two list levels,
 * creating one new instance per element dictionary. They then call
 * ParseStruct_SvResourceCpRateData_Core to fill it. Every routine appends to the same
 * StringBuilder passed by ref, so errors from many calls accumulate in one log.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Reads the resource and cp integers by key through ParseInt straight into target.
    /// </summary>
    static void ParseStruct_SvResourceCpRateData_Core(Dictionary<string,System.Object> dictionary,ref SvResourceCpRateData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"resource",ref target.resource,ref stringBuilder);
        ParseInt(dictionary,"cp",ref target.cp,ref stringBuilder);
    }
    public static void ParseStruct_SvResourceCpRateData(Dictionary<string,System.Object> dictionary,string stName,ref SvResourceCpRateData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // The instance is created only after the key check, so an absent key leaves target as
            // it was.
            target=new SvResourceCpRateData();
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvResourceCpRateData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArray_SvResourceCpRateData(Dictionary<string,System.Object> dictionary,string stName,ref SvResourceCpRateData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // For a list of four entries, an array of length 4 is allocated and slots 0 to 3 are
            // filled in order as i advances.
            target=new SvResourceCpRateData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvResourceCpRateData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvResourceCpRateData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvResourceCpRateData(Dictionary<string,System.Object> dictionary,string stName,ref SvResourceCpRateData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // Only the outer array is sized here; each row is allocated inside the loop from its
            // own inner list count.
            target=new SvResourceCpRateData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvResourceCpRateData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvResourceCpRateData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvResourceCpRateData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            // A missing stName adds one "convert error" line and leaves target untouched.
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
