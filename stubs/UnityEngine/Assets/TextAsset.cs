// Stand-in for the engine's TextAsset and ScriptableObject (headless, draws nothing). A TextAsset is the
// bytes of a file under Resources.Root; a ScriptableObject is a plain data object (see Resources.cs).
using System;
using System.Text;

namespace UnityEngine;

public class TextAsset : Object
{
  readonly byte[] mBytes;

  public TextAsset() : this("") { }

  public TextAsset(string text) => mBytes = Encoding.UTF8.GetBytes(text ?? "");

  internal TextAsset(byte[] bytes) => mBytes = bytes ?? Array.Empty<byte>();

  public byte[] bytes => (byte[])mBytes.Clone();

  public string text => Encoding.UTF8.GetString(mBytes);

  public override string ToString() => text;
}

public class ScriptableObject : Object
{
  public static ScriptableObject CreateInstance(Type type)
  {
    var so = (ScriptableObject)Activator.CreateInstance(type, true);
    so.name = "";
    return so;
  }

  public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
}
