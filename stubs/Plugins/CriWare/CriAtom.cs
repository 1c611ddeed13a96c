// Stand-in for CRI ADX2's CriAtom (the cue sheet registry) and CriAtomCueSheet: cue sheets are kept by
// name with their ACB/AWB paths. There is no sound, so the files are not read.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomCueSheet
{
    public string name;
    public string acbFile;
    public string awbFile;
}

public class CriAtom : MonoBehaviour
{
    static readonly Dictionary<string, CriAtomCueSheet> s_sheets = new Dictionary<string, CriAtomCueSheet>();

    // A sheet already added under that name is kept as it is.
    public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder = null)
    {
        CriAtomCueSheet sheet;
        if (s_sheets.TryGetValue(name, out sheet)) return sheet;
        sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
        s_sheets[name] = sheet;
        Debug.Log("CriAtom.AddCueSheet " + name + " (" + acbFile + ")");
        return sheet;
    }

    public static CriAtomCueSheet GetCueSheet(string name)
    {
        CriAtomCueSheet sheet;
        return name != null && s_sheets.TryGetValue(name, out sheet) ? sheet : null;
    }

    public static void RemoveCueSheet(string name)
    {
        if (name != null) s_sheets.Remove(name);
    }
}

// Stand-in for CRI File System's binder; here only the type of RegisterAcf's first argument.
public class CriFsBinder
{
}
