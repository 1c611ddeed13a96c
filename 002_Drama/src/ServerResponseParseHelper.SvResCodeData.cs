/*
 * Converts a decoded response entry into SvResCodeData, which carries just two integers. Callers
 * choose the single, array or jagged-array routine to match the shape the response holds under
 * stName. Each routine casts that value and calls ParseStruct_SvResCodeData_Core for every element
 * dictionary. Missing top-level keys add a line to the shared StringBuilder instead of changing
 * target.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Reads res and state through ParseInt, writing them into target through the ref.
    /// </summary>
    static void ParseStruct_SvResCodeData_Core(Dictionary<string,System.Object> dictionary,ref SvResCodeData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"res",ref target.res,ref stringBuilder);
        ParseInt(dictionary,"state",ref target.state,ref stringBuilder);
    }
    public static void ParseStruct_SvResCodeData(Dictionary<string,System.Object> dictionary,string stName,ref SvResCodeData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // A fresh object is assigned before filling, so no fields carry over from any earlier
            // value of target.
            target=new SvResCodeData();
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvResCodeData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArray_SvResCodeData(Dictionary<string,System.Object> dictionary,string stName,ref SvResCodeData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // Sized from list.Count, so an empty list gives an empty array. Elements whose runtime
            // type is not a dictionary throw at the cast below.
            target=new SvResCodeData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvResCodeData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvResCodeData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvResCodeData(Dictionary<string,System.Object> dictionary,string stName,ref SvResCodeData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            target=new SvResCodeData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                // Every outer element must itself be a list; a non-list value makes this cast
                // throw.
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvResCodeData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvResCodeData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvResCodeData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
