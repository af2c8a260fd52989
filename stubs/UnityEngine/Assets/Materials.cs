// Stand-in for the engine's materials, shaders and drawing calls (headless, draws nothing): materials
// and global shader values are kept as data; Blit and GL.Clear do nothing.
using System.Collections.Generic;

namespace UnityEngine;

public sealed class Shader : Object
{
  static readonly Dictionary<string, int> sIds = new Dictionary<string, int>();
  static readonly Dictionary<int, Vector4> sGlobalVectors = new Dictionary<int, Vector4>();

  public static int PropertyToID(string name)
  {
    if (!sIds.TryGetValue(name, out var id)) sIds[name] = id = sIds.Count + 1;
    return id;
  }

  public static void SetGlobalVector(int nameID, Vector4 value) => sGlobalVectors[nameID] = value;

  public static Vector4 GetGlobalVector(int nameID) => sGlobalVectors.TryGetValue(nameID, out var v) ? v : Vector4.zero;
}

public class Material : Object
{
  readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

  public Material(Shader shader) => this.shader = shader;

  public Material(Material source)
  {
    shader = source?.shader;
    if (source != null)
      foreach (var kv in source.mValues) mValues[kv.Key] = kv.Value;
  }

  public Shader shader { get; set; }

  public void SetInt(string name, int value) => mValues[name] = value;
  public void SetFloat(string name, float value) => mValues[name] = value;
  public void SetVector(string name, Vector4 value) => mValues[name] = value;
  public void SetColor(string name, Color value) => mValues[name] = value;

  public int GetInt(string name) => mValues.TryGetValue(name, out var v) && v is int i ? i : 0;
  public float GetFloat(string name) => mValues.TryGetValue(name, out var v) && v is float f ? f : 0f;
  public Vector4 GetVector(string name) => mValues.TryGetValue(name, out var v) && v is Vector4 x ? x : Vector4.zero;
}

public static class Graphics
{
  /// <summary>
  /// Unity copies source into dest here. This stub leaves dest unchanged.
  /// </summary>
  public static void Blit(Texture source, RenderTexture dest) { }

  public static void Blit(Texture source, RenderTexture dest, Material mat) { }
}

public static class GL
{
  public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
}
