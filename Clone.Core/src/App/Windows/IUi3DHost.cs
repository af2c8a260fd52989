namespace Clone.Core.App.Windows
{
  public enum EWindowType
  {
    /// <summary>
    /// End is last, so its value, 10, equals the number of layers before it. None (-1) is a window
    /// with no layer and counts as no layer.
    /// </summary>
    None = -1,
    Lowest, Bottom, Low, Normal, High, Above, Top, Topmost, BlackScreen, VersionUpdate, End,
  }

  public interface ICullTarget
  {
    void SetCullEnabled(bool enabled);
  }

  public interface IOrderTarget
  {
    int OriginOrder { get; }
    void SetSortingOrder(int order);
  }
}
