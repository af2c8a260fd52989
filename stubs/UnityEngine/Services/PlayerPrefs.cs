// Stand-in for the engine's PlayerPrefs (headless, draws nothing): a key/value store kept in the JSON
// file PlayerPrefs.FilePath (Application.persistentDataPath/PlayerPrefs.json). It is read on first use
// (and again after persistentDataPath changes) and written by Save() and by a successful Application.Quit().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
  static Dictionary<string, JsonElement> sValues;
  static string sLoadedFrom;

  /// <summary>The file the values are kept in.</summary>
  public static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

  static Dictionary<string, JsonElement> Values
  {
    get
    {
      var path = FilePath;
      // A changed persistentDataPath reloads from its file and drops unsaved values. Unity's
      // persistentDataPath is read-only, so this never happens there.
      if (sValues != null && sLoadedFrom == path) return sValues;
      sLoadedFrom = path;
      sValues = new Dictionary<string, JsonElement>();
      try
      {
        if (File.Exists(path))
        {
          var read = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
          if (read != null) sValues = read;
        }
      }
      catch (Exception e)
      {
        Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
      }
      return sValues;
    }
  }

  static void Put<T>(string key, T value) => Values[key] = JsonSerializer.SerializeToElement(value);

  public static void SetInt(string key, int value) => Put(key, value);
  public static void SetFloat(string key, float value) => Put(key, value);
  public static void SetString(string key, string value) => Put(key, value ?? "");

  public static int GetInt(string key) => GetInt(key, 0);

  public static int GetInt(string key, int defaultValue) =>
    Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;

  public static float GetFloat(string key) => GetFloat(key, 0f);

  public static float GetFloat(string key, float defaultValue) =>
    Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;

  public static string GetString(string key) => GetString(key, "");

  public static string GetString(string key, string defaultValue) =>
    Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

  public static bool HasKey(string key) => Values.ContainsKey(key);

  public static void DeleteKey(string key) => Values.Remove(key);

  public static void DeleteAll() => Values.Clear();

  public static void Save()
  {
    var path = FilePath;
    try
    {
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllText(path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
    }
    catch (Exception e)
    {
      Debug.LogWarning("PlayerPrefs: cannot write " + path + ": " + e.Message);
    }
  }
}
