// Stand-in for the engine's scene manager (headless, draws nothing). There are no scene files: the host
// registers each scene by name as a builder that creates the scene's root objects
// (SceneManager.Register). Loading a scene destroys the roots of the previous one (except objects kept
// with DontDestroyOnLoad), runs the builder, then Awake/OnEnable of the new objects in
// [DefaultExecutionOrder] order, then raises activeSceneChanged and sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
  Single = 0,
  Additive = 1,
}

public struct Scene : IEquatable<Scene>
{
  internal int mHandle;

  public int handle => mHandle;

  public string name => Scenes.Record(mHandle)?.Name ?? "";

  public bool isLoaded => Scenes.Record(mHandle)?.Loaded ?? false;

  public int buildIndex => Scenes.Record(mHandle)?.BuildIndex ?? -1;

  public bool IsValid() => mHandle != 0;

  public GameObject[] GetRootGameObjects() => Lifecycle.RootsOf(mHandle).ToArray();

  public bool Equals(Scene other) => mHandle == other.mHandle;
  public override bool Equals(object obj) => obj is Scene s && Equals(s);
  public override int GetHashCode() => mHandle;
  public static bool operator ==(Scene a, Scene b) => a.mHandle == b.mHandle;
  public static bool operator !=(Scene a, Scene b) => a.mHandle != b.mHandle;
}

public static class SceneManager
{
  public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
  public static event UnityAction<Scene> sceneUnloaded;
  public static event UnityAction<Scene, Scene> activeSceneChanged;

  // ---- host side ----

  /// <summary>Registers a scene: <paramref name="build"/> creates its root objects (and fills their fields).
  /// Awake/OnEnable of what it creates run after it returns, as when the engine loads a scene.</summary>
  public static void Register(string sceneName, Action build) => Scenes.Register(sceneName, build);

  public static bool IsRegistered(string sceneName) => Scenes.IsRegistered(sceneName);

  // ---- engine API ----

  public static int sceneCount => 1;

  public static Scene GetActiveScene() => new Scene { mHandle = Scenes.ActiveHandle };

  /// <summary>As in the engine, the load happens at the start of the next frame (the host loads at once
  /// with EngineHost.LoadScene).</summary>
  public static void LoadScene(string sceneName) => Scenes.Queue(sceneName);

  /// <summary>Queues a load; it happens at the start of the next frame, then <c>completed</c> fires.
  /// Returns null for a scene that is not registered.</summary>
  public static AsyncOperation LoadSceneAsync(string sceneName) => Scenes.Queue(sceneName);

  internal static void RaiseUnloaded(Scene s) => Guard(() => sceneUnloaded?.Invoke(s));
  internal static void RaiseActiveChanged(Scene a, Scene b) => Guard(() => activeSceneChanged?.Invoke(a, b));
  internal static void RaiseLoaded(Scene s) => Guard(() => sceneLoaded?.Invoke(s, LoadSceneMode.Single));

  static void Guard(Action a)
  {
    try
    {
      a();
    }
    catch (Exception e)
    {
      Debug.LogException(e);
    }
  }
}

internal sealed class SceneRecord
{
  public int Handle;
  public string Name;
  public bool Loaded;
  public int BuildIndex = -1;
}

internal static class Scenes
{
  public const int DontDestroyHandle = -1;
  const int UntitledHandle = 1;

  static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
  static readonly List<string> sOrder = new List<string>();
  static readonly Dictionary<int, SceneRecord> sRecords = new Dictionary<int, SceneRecord>
  {
    [DontDestroyHandle] = new SceneRecord { Handle = DontDestroyHandle, Name = "DontDestroyOnLoad", Loaded = true },
    // Objects made before the first load live here and join the first loaded scene.
    [UntitledHandle] = new SceneRecord { Handle = UntitledHandle, Name = "", Loaded = false },
  };
  static readonly List<(string name, AsyncOperation op)> sPending = new List<(string, AsyncOperation)>();
  static int sNextHandle = UntitledHandle;

  public static int ActiveHandle { get; private set; } = UntitledHandle;

  // New GameObjects join the active scene.
  public static int TargetHandle => ActiveHandle;

  public static SceneRecord Record(int handle) => sRecords.TryGetValue(handle, out var r) ? r : null;

  public static Scene ByHandle(int handle) => new Scene { mHandle = handle };

  public static void Register(string name, Action build)
  {
    if (!sBuilders.ContainsKey(name)) sOrder.Add(name);
    sBuilders[name] = build;
  }

  public static bool IsRegistered(string name) => name != null && sBuilders.ContainsKey(name);

  public static AsyncOperation Queue(string name)
  {
    if (!IsRegistered(name))
    {
      Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
      return null;
    }
    var op = new AsyncOperation();
    sPending.Add((name, op));
    return op;
  }

  public static void ProcessPending()
  {
    if (sPending.Count == 0) return;
    var batch = sPending.ToArray();
    sPending.Clear();
    foreach (var (name, op) in batch)
    {
      LoadNow(name);
      op.Finish();
    }
  }

  public static bool LoadNow(string name)
  {
    if (!IsRegistered(name))
    {
      Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
      return false;
    }
    var old = ActiveHandle;
    var scene = new SceneRecord { Handle = ++sNextHandle, Name = name, Loaded = true, BuildIndex = sOrder.IndexOf(name) };
    sRecords[scene.Handle] = scene;

    var oldRoots = Lifecycle.RootsOf(old);
    if (old == UntitledHandle)
      foreach (var go in oldRoots) go.mScene = scene.Handle;
    else
    {
      foreach (var go in oldRoots) Lifecycle.DestroyNow(go);
      var rec = Record(old);
      if (rec != null && rec.Loaded)
      {
        rec.Loaded = false;
        SceneManager.RaiseUnloaded(ByHandle(old));
      }
    }

    ActiveHandle = scene.Handle;
    Lifecycle.BeginHold();
    try
    {
      sBuilders[name]();
    }
    catch (Exception e)
    {
      Debug.LogException(e);
    }
    finally
    {
      Lifecycle.EndHold();
    }
    SceneManager.RaiseActiveChanged(ByHandle(old), ByHandle(scene.Handle));
    SceneManager.RaiseLoaded(ByHandle(scene.Handle));
    return true;
  }
}
