// Stand-in for the engine's Application, Screen and QualitySettings (headless, draws nothing). The
// values are plain and settable by the host; Quit() asks the wantsToQuit handlers and, if none refuses,
// sets HasQuit for the host to read.
using System;
using System.IO;

namespace UnityEngine;

public enum RuntimePlatform
{
  OSXEditor = 0,
  OSXPlayer = 1,
  WindowsPlayer = 2,
  WindowsEditor = 7,
  IPhonePlayer = 8,
  Android = 11,
  LinuxPlayer = 13,
  LinuxEditor = 16,
}

public static class Application
{
  public delegate void LogCallback(string condition, string stackTrace, LogType type);

  static string sPersistentDataPath = Path.Combine(Path.GetTempPath(), "CloneRuntime", "persistent");
  static string sStreamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");

  /// <summary>Asked by Quit(); a handler returning false keeps the app running.</summary>
  public static event Func<bool> wantsToQuit;

  /// <summary>Every Debug message (text, stack trace, type).</summary>
  public static event LogCallback logMessageReceived;

  /// <summary>Host side: true once Quit() went through.</summary>
  public static bool HasQuit { get; private set; }

  public static int targetFrameRate { get; set; } = -1;
  public static bool isEditor => false;
  public static bool isPlaying => true;
  public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
  public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
  public static string version { get; set; } = "1.0.0";

  /// <summary>Folder for saved data (PlayerPrefs); settable by the host. Default: a folder under the temp dir.</summary>
  public static string persistentDataPath
  {
    get => sPersistentDataPath;
    set => sPersistentDataPath = value;
  }

  public static string streamingAssetsPath
  {
    get => sStreamingAssetsPath;
    set => sStreamingAssetsPath = value;
  }

  public static void Quit()
  {
    if (wantsToQuit != null)
      foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
      {
        bool ok;
        try
        {
          ok = handler();
        }
        catch (Exception e)
        {
          Debug.LogException(e);
          ok = true;
        }
        if (!ok) return;
      }
    HasQuit = true;
    PlayerPrefs.Save();
  }

  internal static void RaiseLog(string text, string stack, LogType type)
  {
    try
    {
      logMessageReceived?.Invoke(text, stack, type);
    }
    catch (Exception e)
    {
      Console.Error.WriteLine("logMessageReceived handler failed: " + e.Message);
    }
  }
}

public static class Screen
{
  public static int width { get; set; } = 1920;
  public static int height { get; set; } = 1080;
  public static float dpi { get; set; } = 160f;
  public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
}

public static class SleepTimeout
{
  public const int NeverSleep = -1;
  public const int SystemSetting = -2;
}

public static class QualitySettings
{
  public static int vSyncCount { get; set; }

  static int sLevel;

  public static void SetQualityLevel(int index) => sLevel = index;

  public static int GetQualityLevel() => sLevel;
}
