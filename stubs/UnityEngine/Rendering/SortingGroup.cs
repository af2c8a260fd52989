// Stand-in for the engine's SortingGroup (headless, draws nothing): the sorting values are kept as data.
namespace UnityEngine.Rendering;

public sealed class SortingGroup : Behaviour
{
  public int sortingOrder { get; set; }
  public int sortingLayerID { get; set; }
  public string sortingLayerName { get; set; } = "Default";

  public static void UpdateAllSortingGroups() { }
}
