// Stand-in for NGUI's Localization (the static string table) and UILocalize (a label that shows the
// text of its key). The table is read from an NGUI-style CSV: the first row is "KEY,Lang1,Lang2,...",
// each further row a key and its text per language; fields may be quoted (holding commas, line breaks
// and doubled quotes), and a literal \n in a field is a line break. Get returns the key itself when
// the key is missing; until the game loads a table, the Resources "Localization" table is read. The chosen language is kept in PlayerPrefs "Language", as NGUI does.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] mLanguages = null;
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static int mLanguageIndex = -1;
    static string mLanguage;

    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage)) mLanguage = PlayerPrefs.GetString("Language", "English");
            return mLanguage;
        }
        set
        {
            if (mLanguage == value) return;
            mLanguage = value;
            mLanguageIndex = -1;
            PlayerPrefs.SetString("Language", value);
            Notify();
        }
    }

    static void Notify()
    {
        UIRoot.Broadcast("OnLocalize");
    }

    static int LanguageIndex
    {
        get
        {
            if (mLanguageIndex < 0 && mLanguages != null)
            {
                string lang = language;
                for (int i = 0; i < mLanguages.Length; ++i)
                    if (mLanguages[i] == lang) { mLanguageIndex = i; break; }
                if (mLanguageIndex < 0) mLanguageIndex = 0;
            }
            return mLanguageIndex;
        }
    }

    public static bool LoadCSV(TextAsset asset) { return LoadCSV(asset, false); }

    public static bool LoadCSV(TextAsset asset, bool merge)
    {
        if (asset == null)
        {
            Debug.LogError("Localization.LoadCSV: no text asset");
            return false;
        }
        return LoadCSV(asset.bytes, merge);
    }

    public static bool LoadCSV(byte[] bytes) { return LoadCSV(bytes, false); }

    // Reads the table; with merge, rows are added to (or replace keys of) the table already loaded.
    public static bool LoadCSV(byte[] bytes, bool merge)
    {
        if (bytes == null) return false;
        List<List<string>> rows = ParseCSV(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
        if (rows.Count == 0 || rows[0].Count < 2) return false;
        List<string> header = rows[0];
        string[] langs = new string[header.Count - 1];
        for (int i = 1; i < header.Count; ++i) langs[i - 1] = header[i].Trim();

        if (!merge || mLanguages == null)
        {
            mDictionary = new Dictionary<string, string[]>();
            mLanguages = langs;
        }
        for (int r = 1; r < rows.Count; ++r)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
            string[] vals = new string[mLanguages.Length];
            for (int i = 0; i < langs.Length; ++i)
            {
                if (i + 1 >= row.Count) break;
                int index = System.Array.IndexOf(mLanguages, langs[i]);
                if (index >= 0) vals[index] = row[i + 1];
            }
            string[] existing;
            if (merge && mDictionary.TryGetValue(row[0], out existing))
                for (int i = 0; i < vals.Length && i < existing.Length; ++i) if (vals[i] == null) vals[i] = existing[i];
            mDictionary[row[0]] = vals;
        }
        mLanguageIndex = -1;
        Notify();
        return true;
    }

    // Rows of fields; quoted fields may hold commas, line breaks and "" for a quote. Empty lines are skipped.
    static List<List<string>> ParseCSV(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false, fieldStarted = false;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
                    else quoted = false;
                }
                else field.Append(c);
                continue;
            }
            if (c == '"' && field.Length == 0) { quoted = true; fieldStarted = true; continue; }
            if (c == ',')
            {
                row.Add(Unescape(field.ToString()));
                field.Length = 0;
                fieldStarted = true;
                continue;
            }
            if (c == '\r') continue;
            if (c == '\n')
            {
                if (fieldStarted || field.Length > 0 || row.Count > 0)
                {
                    row.Add(Unescape(field.ToString()));
                    rows.Add(row);
                }
                row = new List<string>();
                field.Length = 0;
                fieldStarted = false;
                continue;
            }
            field.Append(c);
            fieldStarted = true;
        }
        if (fieldStarted || field.Length > 0 || row.Count > 0)
        {
            row.Add(Unescape(field.ToString()));
            rows.Add(row);
        }
        return rows;
    }

    static string Unescape(string s) { return s.Replace("\\n", "\n"); }

    // The text of the key in the chosen language (the first language's if that one is empty); the key
    // itself when there is no such key.
    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key)) return key;
        // Until a table is loaded, the one the build carries (Resources "Localization") is read.
        if (mLanguages == null)
        {
            TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
            if (asset != null && !string.IsNullOrEmpty(asset.text)) LoadCSV(asset.bytes, false);
        }
        string[] vals;
        if (mLanguages != null && mDictionary.TryGetValue(key, out vals))
        {
            int index = LanguageIndex;
            string s = index >= 0 && index < vals.Length ? vals[index] : null;
            if (string.IsNullOrEmpty(s) && vals.Length > 0) s = vals[0];
            return s ?? key;
        }
        return key;
    }

    public static bool Exists(string key) { return key != null && mDictionary.ContainsKey(key); }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    bool mStarted = false;

    // Shows a text on the label (or sets the sprite name) of this object.
    public string value
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            UIWidget w = GetComponent<UIWidget>();
            UILabel lbl = w as UILabel;
            UISprite sp = w as UISprite;
            if (lbl != null)
            {
                UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
                if (input != null && input.label == lbl) input.defaultText = value;
                else lbl.text = value;
            }
            else if (sp != null) sp.spriteName = value;
        }
    }

    void OnEnable()
    {
        if (mStarted) OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null) key = lbl.text;
        }
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}
