/*
 * Parses SvResourceExchangeData, with an id, a name and a rate, out of a decoded server response.
 * The single, flat-array and jagged-array routines each locate stName, cast the value to a
 * dictionary or list, and allocate new instances. They pass each element dictionary to
 * ParseStruct_SvResourceExchangeData_Core. A missing top-level key is logged to the shared
 * StringBuilder and leaves target unchanged.
 */
using System;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Copies id and rate through ParseInt and name through ParseString, in that order, into target
    /// by ref.
    /// </summary>
    static void ParseStruct_SvResourceExchangeData_Core(Dictionary<string,System.Object> dictionary,ref SvResourceExchangeData target,ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary,"id",ref target.id,ref stringBuilder);
        ParseString(dictionary,"name",ref target.name,ref stringBuilder);
        ParseInt(dictionary,"rate",ref target.rate,ref stringBuilder);
    }
    public static void ParseStruct_SvResourceExchangeData(Dictionary<string,System.Object> dictionary,string stName,ref SvResourceExchangeData target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            // Replaces target only on the found path, so callers keep their prior value when the
            // key is absent.
            target=new SvResourceExchangeData();
            Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(dictionary[stName]);
            ParseStruct_SvResourceExchangeData_Core(structDictionary,ref target,ref stringBuilder);
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArray_SvResourceExchangeData(Dictionary<string,System.Object> dictionary,string stName,ref SvResourceExchangeData[] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // Array length equals list.Count, so zero entries give a zero-length array rather than
            // null.
            target=new SvResourceExchangeData[list.Count];
            int i=0;
            foreach(System.Object obj in list){
                target[i]=new SvResourceExchangeData();
                Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(obj);
                ParseStruct_SvResourceExchangeData_Core(structDictionary,ref target[i],ref stringBuilder);
                i++;
            }
        }else{
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
    public static void ParseStructArrayArray_SvResourceExchangeData(Dictionary<string,System.Object> dictionary,string stName,ref SvResourceExchangeData[][] target,ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName)){
            List<System.Object> list=(List<System.Object>)(dictionary[stName]);
            // For [[x],[y,z,w]], the outer length is 2, with target[0] of length 1 and target[1]
            // of length 3, filled by j within each row.
            target=new SvResourceExchangeData[list.Count][];
            int i=0;
            foreach(System.Object obj in list){
                List<System.Object> innerList=(List<System.Object>)obj;
                target[i]=new SvResourceExchangeData[innerList.Count];
                int j=0;
                foreach(System.Object o in innerList){
                    target[i][j]=new SvResourceExchangeData();
                    Dictionary<string,System.Object> structDictionary=(Dictionary<string,System.Object>)(o);
                    ParseStruct_SvResourceExchangeData_Core(structDictionary,ref target[i][j],ref stringBuilder);
                    j++;
                }
                i++;
            }
        }else{
            // The log records the outer key name only; field-level problems inside elements go
            // through the Parse calls in the core routine.
            stringBuilder.AppendLine("convert error "+stName);
        }
    }
}
