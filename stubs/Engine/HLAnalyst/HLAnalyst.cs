// Stand-in for the HLAnalyst analytics SDK: events are printed and kept; online parameters come from OnlineParams.json beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class HLAnalyst
{
    public static List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();
    public static Dictionary<string, string> OnlineParams = Load();

    static Dictionary<string, string> Load()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "OnlineParams.json");
        return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
    }

    public static void Event(string id, string label)
    {
        Debug.Log("HLAnalyst event " + id + ": " + label);
        Events.Add(new KeyValuePair<string, string>(id, label));
    }

    public static string GetStringValue(string key, string def) { return OnlineParams.TryGetValue(key, out var v) ? v : def; }
    public static float GetFloatValue(string key, float def) { return Number(key, out double d) ? (float)d : def; }

    static bool Number(string key, out double d)
    {
        return double.TryParse(GetStringValue(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
    }
}
