// Stand-in of the NGUI plug-in: Localization, looks keys up in the text asset Data/Localization (first line: KEY,language,language...).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    /// <summary>The column used by Get.</summary>
    public static string language = "English";

    private static string[] _languages;
    private static Dictionary<string, string[]> _rows;

    /// <summary>The value of key in the current language, or the key itself when there is none.</summary>
    public static string Get(string key)
    {
        if (_rows == null)
        {
            Load();
        }
        string[] row;
        int column = System.Array.IndexOf(_languages, language);
        if (key != null && column > 0 && _rows.TryGetValue(key, out row) && column < row.Length && row[column].Length > 0)
        {
            return row[column];
        }
        return key;
    }

    private static void Load()
    {
        _languages = new string[0];
        _rows = new Dictionary<string, string[]>();
        TextAsset asset = Resources.Load<TextAsset>("Data/Localization");
        if (asset == null)
        {
            return;
        }
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        _languages = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            if (row[0].Length > 0)
            {
                _rows[row[0]] = row;
            }
        }
    }
}
