// Stand-in for NGUI's Localization: LoadCSV reads NGUI's CSV (header "KEY,Language1,...", then
// one key a line; quoted fields may hold commas, line breaks and doubled quotes; "\n" in a value
// is a line break), `language` picks the column, Get answers the key when it is missing.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] mLanguages = new string[0];
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static string mLanguage;
    static int mLanguageIndex = -1;

    public static string language
    {
        get { return mLanguage; }
        set
        {
            mLanguage = value;
            mLanguageIndex = Array.IndexOf(mLanguages, value);
        }
    }

    public static bool LoadCSV(TextAsset asset)
    {
        if (asset == null) return false;
        List<List<string>> rows = ReadCSV(asset.text);
        if (rows.Count == 0) return false;
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        mDictionary.Clear();
        for (int i = 1; i < rows.Count; i++)
            mDictionary[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
        language = mLanguage ?? (mLanguages.Length > 0 ? mLanguages[0] : null);
        return true;
    }

    public static string Get(string key)
    {
        string[] values;
        if (mLanguageIndex >= 0 && mDictionary.TryGetValue(key, out values) && mLanguageIndex < values.Length)
            return values[mLanguageIndex];
        return key;
    }

    public static string Localize(string key)
    {
        return Get(key);
    }

    static List<List<string>> ReadCSV(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',' || c == '\n' || c == '\r')
            {
                row.Add(field.ToString().Replace("\\n", "\n"));
                field.Length = 0;
                if (c == ',') continue;
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                row = new List<string>();
            }
            else field.Append(c);
        }
        return rows;
    }
}
