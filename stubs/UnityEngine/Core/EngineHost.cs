// Stand-in for the engine player's own start-up and frame loop (headless, draws nothing). This is the
// public entry a host program or a test uses to drive the scripts:
//
//   Resources.Root = "<folder of assets>";                  // where Resources.Load reads
//   Application.persistentDataPath = "<folder>";            // PlayerPrefs file lives here
//   SceneManager.Register("Boot", () => { ...make root objects... });
//   EngineHost.Boot("Boot", typeof(SomeScript).Assembly);   // init hooks + first scene
//   while (!Application.HasQuit) EngineHost.Tick(1f / 30f); // one frame each
//
// A frame (Tick) runs: time advance, queued scene loads, Start of new scripts, FixedUpdate, Update,
// video players, Invoke calls that are due, coroutines, LateUpdate, WaitForEndOfFrame coroutines, then the Destroy calls
// of the frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class EngineHost
{
  /// <summary>True while Tick runs a frame.</summary>
  public static bool InFrame { get; private set; }

  /// <summary>Runs the private static [RuntimeInitializeOnLoadMethod(loadType)] methods of the assembly,
  /// in declaration order; an exception is logged and the next method runs.</summary>
  public static void RunInitializeMethods(Assembly assembly, RuntimeInitializeLoadType loadType)
  {
    Type[] types;
    try
    {
      types = assembly.GetTypes();
    }
    catch (ReflectionTypeLoadException e)
    {
      types = Array.FindAll(e.Types, t => t != null);
    }
    const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    foreach (var type in types)
    {
      if (type.ContainsGenericParameters) continue;
      foreach (var m in type.GetMethods(flags))
      {
        var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
        if (attr == null || attr.loadType != loadType || m.GetParameters().Length != 0) continue;
        try
        {
          m.Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
          Debug.LogException(e.InnerException ?? e);
        }
        catch (Exception e)
        {
          Debug.LogException(e);
        }
      }
    }
  }

  /// <summary>The player's start: the init hooks of the assemblies in load-type order around the load of
  /// <paramref name="firstScene"/> (SubsystemRegistration, AfterAssembliesLoaded, BeforeSplashScreen,
  /// BeforeSceneLoad, the scene, AfterSceneLoad).</summary>
  public static void Boot(string firstScene, params Assembly[] assemblies)
  {
    void Run(RuntimeInitializeLoadType t)
    {
      foreach (var a in assemblies) RunInitializeMethods(a, t);
    }
    Run(RuntimeInitializeLoadType.SubsystemRegistration);
    Run(RuntimeInitializeLoadType.AfterAssembliesLoaded);
    Run(RuntimeInitializeLoadType.BeforeSplashScreen);
    Run(RuntimeInitializeLoadType.BeforeSceneLoad);
    if (firstScene != null) LoadScene(firstScene);
    Run(RuntimeInitializeLoadType.AfterSceneLoad);
  }

  /// <summary>Loads a registered scene now (see SceneManager.Register). False if it is not registered.</summary>
  public static bool LoadScene(string sceneName) => Scenes.LoadNow(sceneName);

  /// <summary>Advances one frame of <paramref name="deltaSeconds"/> real seconds (scaled by Time.timeScale for
  /// the scaled clock).</summary>
  public static void Tick(float deltaSeconds)
  {
    if (InFrame)
    {
      Debug.LogError("EngineHost.Tick called from inside a frame");
      return;
    }
    InFrame = true;
    try
    {
      Time.BeginFrame(Math.Max(0f, deltaSeconds));
      Scenes.ProcessPending();
      Lifecycle.RunStarts();
      Lifecycle.RunFixedUpdate();
      Lifecycle.RunUpdate();
      Video.VideoPlayer.TickAll();
      Coroutines.RunInvokes();
      Coroutines.Resume(false);
      Lifecycle.RunLateUpdate();
      Coroutines.Resume(true);
      Lifecycle.ProcessDestroys();
    }
    finally
    {
      InFrame = false;
    }
  }

  /// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
  public static void Pause(bool paused) => Lifecycle.SendPause(paused);

  /// <summary>The root objects of the active scene and of DontDestroyOnLoad (for a host printing state).</summary>
  public static List<GameObject> Roots()
  {
    var list = Lifecycle.RootsOf(SceneManager.GetActiveScene().handle);
    list.AddRange(Lifecycle.RootsOf(Scenes.DontDestroyHandle));
    return list;
  }
}
