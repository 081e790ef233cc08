using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Localization.txt: a tab-separated table whose first row names the
/// languages ("key", "Chinese", "English") and whose first column holds the keys.
/// </summary>
public static class Localization
{
    public static string language = "Chinese";

    static Dictionary<string, Dictionary<string, string>> table;

    /// <summary>
    /// The key's text in the current language, or the key itself when the table has none.
    /// </summary>
    public static string Get(string key)
    {
        if (table == null)
        {
            Load();
        }
        Dictionary<string, string> row;
        string text;
        if (key != null && table.TryGetValue(key, out row) && row.TryGetValue(language, out text) && text != "")
        {
            return text;
        }
        return key;
    }

    static void Load()
    {
        table = new Dictionary<string, Dictionary<string, string>>();
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            return;
        }
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        string[] languages = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i] == "")
            {
                continue;
            }
            string[] cells = lines[i].Split('\t');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 1; j < cells.Length && j < languages.Length; j++)
            {
                row[languages[j]] = cells[j];
            }
            table[cells[0]] = row;
        }
    }
}
