// Stand-in for the engine's Resources folder (headless, draws nothing). Assets are read from the folder
// the host sets in Resources.Root; Load(path) looks for a file named "<Root>/<path>.<any extension>".
// A missing asset gives null. Each asset is loaded once and then served from a cache.
//
// What a file becomes:
//   TextAsset                    the file's bytes (any extension, .json included)
//   Texture2D / Texture / Sprite a blank placeholder; the size is read from a PNG/JPEG header, else 64x64
//   AudioClip and other art      a blank placeholder named after the file
//   GameObject (prefab)          a .json file describing the object tree (below)
//   ScriptableObject subclass    a .json file naming the type and its fields (below)
//
// Prefab JSON: one object node:
//   {
//     "name": "ShopWindow",             optional, default: the file name
//     "active": true,                   optional, default true
//     "layer": 5, "tag": "Untagged",    optional
//     "rect": true,                     optional: use a RectTransform (UI components make one anyway)
//     "transform": { "localPosition": [0, 0, 0], "localScale": [1, 1, 1], "localEulerAngles": [0, 0, 0],
//                    "anchorMin": [0, 0], "anchorMax": [1, 1], "pivot": [0.5, 0.5],
//                    "sizeDelta": [0, 0], "anchoredPosition": [0, 0] },
//     "components": [ { "type": "<type name>", "enabled": true, "fields": { "<field>": <value>, ... } } ],
//     "children": [ <node>, ... ]
//   }
// A component "type" is a full type name ("Clone.Runtime.LuaHost", "UnityEngine.UI.Button",
// "TMPro.TextMeshProUGUI"); a plain class name works when it is unique. Components are added in order;
// one that [RequireComponent] already added is reused by the entry that names it.
// "fields" sets fields of any visibility (walking base classes) or, when there is no such field, a
// settable property ("text", "sprite", "color", "isOn", ...).
//
// ScriptableObject JSON:
//   { "type": "Clone.Runtime.WindowRegistry", "fields": { "prefabs": [ { "asset": "Windows/ShopWindow" } ] } }
//
// Values: numbers, strings, booleans; enums by name or number; Vector2/3/4, Quaternion, Color, Rect as
// arrays ([x, y, z]) or objects ({"x": 1}); Color also as "#RRGGBB" or "#RRGGBBAA"; arrays and List<T>
// as JSON arrays; [Serializable] classes as objects of their fields. References to engine objects:
//   null
//   { "ref": "Panel/BtnOk" }                        the object at that path inside this prefab ("" = root)
//   { "ref": "Panel/Title", "component": "TMPro.TextMeshProUGUI" }   a component on it (optional "index")
//   { "asset": "Windows/ShopWindow" }               another asset, loaded with the field's type
//   { "asset": "Icons/coin", "type": "Sprite" }     art by name: a blank placeholder when there is no file
// A ref to an object where the field wants a component takes the first component of the field's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public static class Resources
{
  static string sRoot = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
  static readonly Dictionary<(string, Type), Object> sCache = new Dictionary<(string, Type), Object>();

  /// <summary>The folder assets are read from (host side). Setting it empties the cache.</summary>
  public static string Root
  {
    get => sRoot;
    set
    {
      sRoot = value;
      sCache.Clear();
    }
  }

  public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

  public static Object Load(string path) => Load(path, typeof(Object));

  public static Object Load(string path, Type systemTypeInstance)
  {
    if (string.IsNullOrEmpty(path) || systemTypeInstance == null) return null;
    path = path.Replace('\\', '/').Trim('/');
    var key = (path, systemTypeInstance);
    if (sCache.TryGetValue(key, out var cached) && cached != null) return cached;
    // The same file asked for as another compatible type (e.g. Object and GameObject) is the same asset.
    foreach (var kv in sCache)
      if (kv.Key.Item1 == path && systemTypeInstance.IsInstanceOfType(kv.Value) && kv.Value != null) return kv.Value;
    Object asset = null;
    try
    {
      asset = AssetLoader.Load(sRoot, path, systemTypeInstance, o => sCache[key] = o);
    }
    catch (Exception e)
    {
      Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message);
    }
    if (asset != null && !systemTypeInstance.IsInstanceOfType(asset)) asset = null;
    if (asset != null) sCache[key] = asset;
    else sCache.Remove(key);
    return asset;
  }

  /// <summary>Art named in an asset's JSON: the file if there is one, else a blank placeholder.</summary>
  internal static Object LoadOrPlaceholder(string path, Type type)
  {
    var found = Load(path, type);
    if (found != null || !AssetLoader.IsArt(type)) return found;
    var key = (path.Replace('\\', '/').Trim('/'), type);
    var blank = AssetLoader.Placeholder(type, Path.GetFileName(key.Item1), null);
    if (blank != null) sCache[key] = blank;
    return blank;
  }
}

internal static class AssetLoader
{
  public static Object Load(string root, string path, Type type, Action<Object> earlyCache)
  {
    var file = FindFile(root, path, type);
    if (file == null) return null;
    string name = Path.GetFileName(path);
    bool json = file.EndsWith(".json", StringComparison.OrdinalIgnoreCase);

    if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
    if (IsArt(type)) return Placeholder(type, name, File.ReadAllBytes(file));
    if (!json)
      return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;

    using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions
    {
      CommentHandling = JsonCommentHandling.Skip,
      AllowTrailingCommas = true,
    });
    var rootEl = doc.RootElement;
    string typeName = rootEl.ValueKind == JsonValueKind.Object && rootEl.TryGetProperty("type", out var t)
      ? t.GetString() : null;
    bool isPrefab = typeName == null || typeName == "GameObject" || typeName == "UnityEngine.GameObject";

    if (isPrefab)
    {
      if (!type.IsAssignableFrom(typeof(GameObject)))
        return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
      return new PrefabReader(name, earlyCache).Read(rootEl);
    }

    var soType = TypeNames.Find(typeName);
    if (soType == null)
    {
      Debug.LogError("Resources: unknown type '" + typeName + "' in " + file);
      return null;
    }
    if (!type.IsAssignableFrom(soType))
      return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
    var so = (Object)Activator.CreateInstance(soType, true);
    so.name = name;
    earlyCache(so);
    if (rootEl.TryGetProperty("fields", out var fields))
      new ValueReader(null).Fill(so, fields);
    return so;
  }

  static string FindFile(string root, string path, Type type)
  {
    if (root == null) return null;
    var full = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
    var dir = Path.GetDirectoryName(full);
    var stem = Path.GetFileName(full);
    if (dir == null || !Directory.Exists(dir)) return null;
    string best = null;
    foreach (var f in Directory.GetFiles(dir, stem + ".*"))
    {
      if (!string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.Ordinal)) continue;
      if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
      bool json = f.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
      // Objects come from .json; text and art prefer their own files.
      bool wantJson = !(type == typeof(TextAsset) || IsArt(type));
      if (best == null || json == wantJson) best = f;
    }
    return best;
  }

  /// <summary>Types that are plain art: made blank, never read.</summary>
  public static bool IsArt(Type type) =>
    typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && !typeof(GameObject).IsAssignableFrom(type) &&
    !typeof(Component).IsAssignableFrom(type) && !typeof(TextAsset).IsAssignableFrom(type) &&
    !typeof(ScriptableObject).IsAssignableFrom(type);

  public static Object Placeholder(Type type, string name, byte[] data)
  {
    int w = 64, h = 64;
    if (data != null && ImageSize.TryRead(data, out int iw, out int ih))
    {
      w = iw;
      h = ih;
    }
    Object o;
    if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(w, h, TextureFormat.RGBA32, false);
    else if (type == typeof(Sprite))
    {
      var tex = new Texture2D(w, h, TextureFormat.RGBA32, false) { name = name };
      o = Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100f);
    }
    else if (type == typeof(AudioClip)) o = new AudioClip();
    else if (type == typeof(Material)) o = new Material((Shader)null);
    else
    {
      try
      {
        o = (Object)Activator.CreateInstance(type, true);
      }
      catch (Exception)
      {
        return null;
      }
    }
    o.name = name;
    return o;
  }
}

// Finds types by full name (or a unique plain name) across the loaded assemblies.
internal static class TypeNames
{
  static readonly Dictionary<string, Type> sCache = new Dictionary<string, Type>();

  public static Type Find(string name)
  {
    if (string.IsNullOrEmpty(name)) return null;
    if (sCache.TryGetValue(name, out var hit) && hit != null) return hit;
    Type found = null, byShortName = null;
    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
    {
      found = asm.GetType(name, false);
      if (found != null) break;
    }
    if (found == null)
      foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
      {
        Type[] types;
        try
        {
          types = asm.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
          types = Array.FindAll(e.Types, x => x != null);
        }
        foreach (var t in types)
          if (t.Name == name && typeof(Object).IsAssignableFrom(t))
          {
            byShortName ??= t;
            // The engine's own type wins over a project type of the same plain name.
            if (t.Assembly == typeof(Object).Assembly) byShortName = t;
          }
      }
    found ??= byShortName;
    if (found != null) sCache[name] = found;
    return found;
  }
}

// Builds a prefab's object tree (as an asset: no messages run), then fills component fields.
internal sealed class PrefabReader
{
  readonly string mName;
  readonly Action<Object> mEarlyCache;
  readonly List<(Component comp, JsonElement fields)> mPending = new List<(Component, JsonElement)>();

  public PrefabReader(string name, Action<Object> earlyCache)
  {
    mName = name;
    mEarlyCache = earlyCache;
  }

  public GameObject Read(JsonElement node)
  {
    GameObject root;
    Lifecycle.BeginAssets();
    try
    {
      root = Node(node, null, mName);
    }
    finally
    {
      Lifecycle.EndAssets();
    }
    mEarlyCache(root);
    var values = new ValueReader(root);
    foreach (var (comp, fields) in mPending) values.Fill(comp, fields);
    return root;
  }

  static string Str(JsonElement e, string key, string fallback) =>
    e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : fallback;

  static bool Bool(JsonElement e, string key, bool fallback) =>
    e.TryGetProperty(key, out var v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
      ? v.GetBoolean() : fallback;

  GameObject Node(JsonElement node, Transform parent, string defaultName)
  {
    var go = new GameObject(Str(node, "name", defaultName ?? "GameObject"));
    go.mActiveSelf = Bool(node, "active", true);
    if (node.TryGetProperty("layer", out var layer) && layer.ValueKind == JsonValueKind.Number) go.layer = layer.GetInt32();
    go.tag = Str(node, "tag", go.tag);
    if (Bool(node, "rect", false)) Lifecycle.EnsureRect(go);
    if (parent != null)
    {
      go.mTransform.mParent = parent;
      parent.mChildren.Add(go.mTransform);
    }

    var claimed = new HashSet<Component>();
    if (node.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Array)
      foreach (var c in comps.EnumerateArray())
      {
        var typeName = Str(c, "type", null);
        var type = TypeNames.Find(typeName);
        if (type == null || !typeof(Component).IsAssignableFrom(type))
        {
          Debug.LogError("Resources: unknown component type '" + typeName + "' on " + go.name + " in " + mName);
          continue;
        }
        Component comp = null;
        if (typeof(Transform).IsAssignableFrom(type))
          comp = type == typeof(RectTransform) ? Lifecycle.EnsureRect(go) : go.transform;
        else
        {
          foreach (var existing in go.mComponents)
            if (existing.GetType() == type && !claimed.Contains(existing))
            {
              comp = existing;
              break;
            }
          comp ??= go.AddComponent(type);
        }
        if (comp == null) continue;
        claimed.Add(comp);
        if (comp is Behaviour b) b.mEnabled = Bool(c, "enabled", true);
        if (c.TryGetProperty("fields", out var fields)) mPending.Add((comp, fields));
      }

    // Transform values after the components, which may have swapped in a RectTransform.
    if (node.TryGetProperty("transform", out var tr)) mPending.Insert(0, (go.transform, tr));

    if (node.TryGetProperty("children", out var children) && children.ValueKind == JsonValueKind.Array)
      foreach (var child in children.EnumerateArray()) Node(child, go.transform, null);
    return go;
  }
}

// Turns JSON values into field values, resolving references inside a prefab and to other assets.
internal sealed class ValueReader
{
  const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
  readonly GameObject mRoot;

  public ValueReader(GameObject prefabRoot) => mRoot = prefabRoot;

  public void Fill(object target, JsonElement fields)
  {
    if (fields.ValueKind != JsonValueKind.Object) return;
    var type = target.GetType();
    foreach (var p in fields.EnumerateObject())
    {
      try
      {
        if (target is Transform t && SetTransformValue(t, p.Name, p.Value)) continue;
        var f = FindField(type, p.Name);
        if (f != null)
        {
          f.SetValue(target, Read(p.Value, f.FieldType));
          continue;
        }
        var prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
        if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
        {
          prop.SetValue(target, Read(p.Value, prop.PropertyType));
          continue;
        }
        Debug.LogWarning("Resources: " + type.Name + " has no field '" + p.Name + "'");
      }
      catch (Exception e)
      {
        Debug.LogError("Resources: cannot set " + type.Name + "." + p.Name + ": " + e.Message);
      }
    }
  }

  static FieldInfo FindField(Type type, string name)
  {
    for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
    {
      var f = t.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
      if (f != null) return f;
    }
    return null;
  }

  bool SetTransformValue(Transform t, string key, JsonElement v)
  {
    switch (key)
    {
      case "localPosition": t.localPosition = (Vector3)Read(v, typeof(Vector3)); return true;
      case "localScale": t.localScale = (Vector3)Read(v, typeof(Vector3)); return true;
      case "localEulerAngles": t.localEulerAngles = (Vector3)Read(v, typeof(Vector3)); return true;
      case "localRotation": t.localRotation = (Quaternion)Read(v, typeof(Quaternion)); return true;
    }
    if (t is not RectTransform rt) return false;
    switch (key)
    {
      case "anchorMin": rt.anchorMin = (Vector2)Read(v, typeof(Vector2)); return true;
      case "anchorMax": rt.anchorMax = (Vector2)Read(v, typeof(Vector2)); return true;
      case "pivot": rt.pivot = (Vector2)Read(v, typeof(Vector2)); return true;
      case "sizeDelta": rt.sizeDelta = (Vector2)Read(v, typeof(Vector2)); return true;
      case "anchoredPosition": rt.anchoredPosition = (Vector2)Read(v, typeof(Vector2)); return true;
    }
    return false;
  }

  public object Read(JsonElement e, Type type)
  {
    if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
    if (typeof(Object).IsAssignableFrom(type)) return Reference(e, type);
    if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
    if (type == typeof(bool)) return e.GetBoolean();
    if (type.IsEnum)
      return e.ValueKind == JsonValueKind.String
        ? Enum.Parse(type, e.GetString(), true)
        : Enum.ToObject(type, e.GetInt64());
    if (type.IsPrimitive || type == typeof(decimal))
      return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(), type,
        System.Globalization.CultureInfo.InvariantCulture);
    if (Nullable.GetUnderlyingType(type) is Type inner) return Read(e, inner);
    if (type == typeof(Color) && e.ValueKind == JsonValueKind.String) return HexColor(e.GetString());
    if (type.IsArray)
    {
      var elem = type.GetElementType();
      var items = new List<object>();
      foreach (var x in e.EnumerateArray()) items.Add(Read(x, elem));
      var arr = Array.CreateInstance(elem, items.Count);
      for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
      return arr;
    }
    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
    {
      var elem = type.GetGenericArguments()[0];
      var list = (IList)Activator.CreateInstance(type);
      foreach (var x in e.EnumerateArray()) list.Add(Read(x, elem));
      return list;
    }
    if (typeof(Events.UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);

    // A struct or a [Serializable] class: fields from an object, or (structs) from an array in order.
    object obj = type.IsValueType ? Activator.CreateInstance(type) : New(type);
    if (e.ValueKind == JsonValueKind.Array && type.IsValueType)
    {
      var fs = type.GetFields(AnyInstance);
      int i = 0;
      foreach (var x in e.EnumerateArray())
      {
        if (i >= fs.Length) break;
        fs[i].SetValue(obj, Read(x, fs[i].FieldType));
        i++;
      }
      return obj;
    }
    if (e.ValueKind == JsonValueKind.Object) Fill(obj, e);
    return obj;
  }

  static object New(Type type)
  {
    try
    {
      return Activator.CreateInstance(type, true);
    }
    catch (MissingMethodException)
    {
      return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
    }
  }

  static Color HexColor(string s)
  {
    s = s.TrimStart('#');
    byte P(int i) => i + 2 <= s.Length ? Convert.ToByte(s.Substring(i, 2), 16) : (byte)255;
    return new Color32(P(0), P(2), P(4), P(6));
  }

  Object Reference(JsonElement e, Type type)
  {
    if (e.ValueKind == JsonValueKind.String)
      return Resources.LoadOrPlaceholder(e.GetString(), type);
    if (e.ValueKind != JsonValueKind.Object) return null;

    if (e.TryGetProperty("asset", out var asset))
    {
      var t = type;
      if (e.TryGetProperty("type", out var tn) && TypeNames.Find(tn.GetString()) is Type named) t = named;
      if (t == typeof(Object)) t = typeof(GameObject);
      var loaded = Resources.LoadOrPlaceholder(asset.GetString(), t);
      if (loaded is GameObject lg && typeof(Component).IsAssignableFrom(type)) return lg.GetComponent(type);
      return loaded;
    }

    if (e.TryGetProperty("ref", out var refPath))
    {
      if (mRoot == null)
      {
        Debug.LogWarning("Resources: a \"ref\" is only meaningful inside a prefab");
        return null;
      }
      var tr = mRoot.transform.Find(refPath.GetString() ?? "");
      if (tr == null)
      {
        Debug.LogError("Resources: no object at '" + refPath.GetString() + "' in " + mRoot.name);
        return null;
      }
      var go = tr.gameObject;
      Type want = null;
      if (e.TryGetProperty("component", out var cn))
      {
        want = TypeNames.Find(cn.GetString());
        if (want == null) Debug.LogError("Resources: unknown component type '" + cn.GetString() + "'");
      }
      else if (typeof(Component).IsAssignableFrom(type)) want = type;
      if (want == null) return go;
      int index = e.TryGetProperty("index", out var ix) ? ix.GetInt32() : 0;
      foreach (var c in go.mComponents)
        if (want.IsInstanceOfType(c) && index-- == 0) return c;
      Debug.LogError("Resources: no " + want.Name + " on '" + refPath.GetString() + "' in " + mRoot.name);
      return null;
    }
    return null;
  }
}
