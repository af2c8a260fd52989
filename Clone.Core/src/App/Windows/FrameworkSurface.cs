/*
 * Window framework seams: back-button handling, the factory that makes a window by name,
 * sorting-order control for sprite masks, host hooks for grabbing the lobby, the view calls a
 * window drives, the lifecycle hooks it raises, and the routine type run before a pop.
 */
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
  public enum BackAction { None, ExitConfirm, CloseWindow, ToggleGameMenu }
  public enum BackScene { Boot, Lobby, Game, Other }

  public interface IWindowFactory
  {
    WindowInstance Create(string windowName);
  }

  /// <summary>
  /// OriginOrder is the starting order. SetSortingOrders applies front and back together, so both
  /// always change as a pair.
  /// </summary>
  public interface ISpriteMaskTarget
  {
    int OriginOrder { get; }
    int FrontSortingOrder { get; }
    int BackSortingOrder { get; }
    void SetSortingOrders(int front, int back);
  }

  public interface IWindowHost
  {
    void BeginLobbyGrab();
    void EndLobbyGrab();
    void LogError(string message);
  }

  /// <summary>
  /// Each member is a single bit, so flags combine with | and are tested with HasFlag or &amp;.
  /// None (0) means no flag is set.
  /// </summary>
  [System.Flags]
  public enum WindowFlags
  {
    None = 0,
    NeedBG = 1 << 0,
    TransparentBG = 1 << 1,
    ClickHide = 1 << 2,
    HideLobby = 1 << 3,
    BlockBehind = 1 << 4,
    Wait = 1 << 5,
  }

  public interface IWindowView
  {
    void SetActive(bool active);
    void SetParentLayer(EWindowType layer, string layerName);
    /// <summary>
    /// The click-hide callback is passed in here, so only a background created with clickHide set
    /// needs it.
    /// </summary>
    void CreateBackground(bool transparent, bool clickHide, System.Action onClickHide);
    void SetBackgroundActive(bool active);
    void PlayBackgroundAnimation();
    void CreateLobbyBackground();
    void SetLobbyBackgroundActive(bool active);
    void CreateWaitArea(bool needBackground);
    void SetWaitActive(bool active);
    /// <summary>
    /// Both play calls return a bool, so the caller learns whether an animation or tween actually
    /// started.
    /// </summary>
    bool PlayAnimation(string clipName, bool isEnter);
    bool PlayTween(bool isEnter);
    void PlayAudio(string soundName);
    void Destroy();
  }

  public interface IWindowHooks
  {
    /// <summary>
    /// Attach gives the hooks their window. The other calls follow show and hide, in the order the
    /// window raises them.
    /// </summary>
    void Attach(BaseWindow window);
    void BeforeShow();
    void OnEnable();
    void OnDisable();
    void OnAfterPushWindow();
    void OnShow();
    void BeforeHide();
    void OnHide();
  }

  /// <summary>
  /// A pre-pop routine is a C# iterator: it yields PopWait values to pause, and it reports through
  /// the PopPreResult it is given.
  /// </summary>
  public delegate IEnumerator<PopWait> PopPreRoutine(PopPreResult result);
}
