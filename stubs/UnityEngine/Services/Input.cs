// Stand-in for the engine's input (headless, draws nothing): no device, so buttons read as not pressed
// unless the host sets them; TouchScreenKeyboard is never shown; the clipboard is a plain string.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
  None = 0,
  Backspace = 8,
  Tab = 9,
  Return = 13,
  Escape = 27,
  Space = 32,
}

public static class Input
{
  // Host side: what the next frames report.
  public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
  public static readonly HashSet<int> MouseButtonsHeld = new HashSet<int>();
  public static readonly HashSet<int> MouseButtonsDown = new HashSet<int>();
  public static readonly HashSet<int> MouseButtonsUp = new HashSet<int>();

  public static Vector3 mousePosition { get; set; }

  public static bool GetKeyUp(KeyCode key) => KeysUp.Contains(key);
  public static bool GetMouseButton(int button) => MouseButtonsHeld.Contains(button);
  public static bool GetMouseButtonDown(int button) => MouseButtonsDown.Contains(button);
  public static bool GetMouseButtonUp(int button) => MouseButtonsUp.Contains(button);
}

public class TouchScreenKeyboard
{
  public static bool visible { get; set; }
}

public class GUIUtility
{
  public static string systemCopyBuffer { get; set; } = "";
}
