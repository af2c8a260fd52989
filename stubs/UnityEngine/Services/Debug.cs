// Stand-in for the engine's Debug log (headless, draws nothing): messages go to the console (errors and
// exceptions to standard error) and to Application.logMessageReceived.
using System;

namespace UnityEngine;

public enum LogType
{
  Error = 0,
  Assert = 1,
  Warning = 2,
  Log = 3,
  Exception = 4,
}

public static class Debug
{
  public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", "");

  public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", "");

  public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", "");

  public static void LogException(Exception exception)
  {
    if (exception == null) return;
    Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
  }

  static readonly object sLock = new object();

  static void Write(LogType type, string text, string stack)
  {
    lock (sLock)
    {
      switch (type)
      {
        case LogType.Log:
          Console.Out.WriteLine(text);
          break;
        case LogType.Warning:
          Console.Out.WriteLine("Warning: " + text);
          break;
        case LogType.Exception:
          Console.Error.WriteLine("Exception: " + text + Environment.NewLine + stack);
          break;
        default:
          Console.Error.WriteLine("Error: " + text);
          break;
      }
    }
    Application.RaiseLog(text, stack, type);
  }
}
