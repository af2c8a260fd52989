// Stand-in for the engine's script attributes (headless, draws nothing). RequireComponent,
// DefaultExecutionOrder and RuntimeInitializeOnLoadMethod are honoured by Lifecycle and EngineHost; the
// others are inert markers.
using System;

namespace UnityEngine;

public enum RuntimeInitializeLoadType
{
  AfterSceneLoad = 0,
  BeforeSceneLoad = 1,
  AfterAssembliesLoaded = 2,
  BeforeSplashScreen = 3,
  SubsystemRegistration = 4,
}

/// <summary>Marks a static method the host runs at start (see EngineHost.RunInitializeMethods).</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class RuntimeInitializeOnLoadMethodAttribute : Attribute
{
  public RuntimeInitializeLoadType loadType { get; }

  public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;
}

/// <summary>AddComponent adds the listed components first when they are missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
  public Type m_Type0;
  public Type m_Type1;
  public Type m_Type2;

  public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;

  public RequireComponent(Type requiredComponent, Type requiredComponent2)
  {
    m_Type0 = requiredComponent;
    m_Type1 = requiredComponent2;
  }

  public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
  {
    m_Type0 = requiredComponent;
    m_Type1 = requiredComponent2;
    m_Type2 = requiredComponent3;
  }
}

/// <summary>Scripts run Awake/OnEnable/Start/Update in ascending order of this value (default 0).</summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class DefaultExecutionOrder : Attribute
{
  public int order { get; }

  public DefaultExecutionOrder(int order) => this.order = order;
}

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class DisallowMultipleComponent : Attribute { }

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute
{
  public string componentMenu { get; }

  public AddComponentMenu(string menuName) => componentMenu = menuName;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
