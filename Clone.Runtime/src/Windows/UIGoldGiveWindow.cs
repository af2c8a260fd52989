/*
 * Hosts the gold-giving window: a top bar, a player list and a level progress bar, all kept behind
 * a wait view until VIP config data is present. Show asks the window system to open the window
 * and, when a search id is passed, records it on the created instance. OnShow then checks
 * DataCenterVip and either reveals the panels at once or waits for DataCenterVip.onGet, subscribed
 * in OnEnable, to call OnGetConf. SetWaitView forwards the recorded search id to the top bar and
 * the content. OnDisable clears that id along with the gold-give cache and the Current pointer.
 */
using System;
using Clone.Core.App.Windows;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIGoldGiveWindow.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIGoldGiveWindow : MonoBehaviour, IWindowEvents, IClickHandler {
  public const string WindowName = "UIGoldGiveWindow";

  private UIGoldGiveWindowTop top;
  private UIGoldGiveWindowContent content;
  private UIGoldGiveLevelProgressItem ggProgress;
  private long? mSearchId;
  private bool mInit;

  /// <summary>
  /// Points at the enabled instance. It is set in OnEnable and cleared in OnDisable only if it
  /// still points at this one, so an older instance cannot unset a newer one.
  /// </summary>
  public static UIGoldGiveWindow Current { get; private set; }

  /// <summary>
  /// These accessors bind the child ports on first read, so callers may use them before OnEnable.
  /// </summary>
  public UIGoldGiveWindowTop Top       { get
  { EnsureInit(); return this.top; } }
  public UIGoldGiveWindowContent Content { get
  { EnsureInit(); return this.content; } }
  public UIGoldGiveLevelProgressItem GgProgress { get
  { EnsureInit(); return this.ggProgress; } }

  private void EnsureInit()
  {
    if (this.mInit) return;
    this.mInit = true;
    LuaHost h = LuaHost.Of((Component) this);
    this.top        = h.Port<UIGoldGiveWindowTop>("top");
    this.content    = h.Port<UIGoldGiveWindowContent>("content");
    this.ggProgress = h.Port<UIGoldGiveLevelProgressItem>("ggProgress");
  }

  /// <summary>
  /// Returns false and shows a toast when there is no window system or the name isn't registered.
  /// Otherwise it returns true at once, and the callback runs later when the window is created.
  /// </summary>
  public static bool Show(long? searchUserId = default(long?))
  {
    WindowSystem sys = WindowSystem.Current;
    if ((UnityEngine.Object) sys == (UnityEngine.Object) null || !WindowRegistry.Has("UIGoldGiveWindow")) { Toast.NotInCloneYet("107 UIGoldGiveWindow"); return false; }
    sys.UI.ShowWindow("UIGoldGiveWindow", (Action<BaseWindow>) (w => {
      UIGoldGiveWindow gw = (w.View as WindowHost)?.GetComponent<UIGoldGiveWindow>();
      // Without a search id the callback does nothing, so the window opens in history mode.
      if (!((UnityEngine.Object) gw != (UnityEngine.Object) null) || !searchUserId.HasValue) return;
      gw.SetSearchView(searchUserId.Value);
    }));
    return true;
  }

  private void OnEnable()
  {
    this.EnsureInit();
    UIGoldGiveWindow.Current = this;
    this.SubEvent(true);
  }

  private void OnDisable()
  {
    DataCenterGoldGive.Get().ClearCache();
    this.SubEvent(false);
    // Resetting the search id keeps the next opening from reusing the last search.
    this.mSearchId = new long?();
    if ((UnityEngine.Object) UIGoldGiveWindow.Current == (UnityEngine.Object) this)
      UIGoldGiveWindow.Current = (UIGoldGiveWindow) null;
  }

  private void SubEvent(bool sub)
  {
    if (sub)
      DataCenterVip.onGet += OnGetConf;
    else
      DataCenterVip.onGet -= OnGetConf;
  }

  public void BeforeShow() { }
  public void OnShow()
  {
    this.EnsureInit();
    if (CloneApp.IsLive) LiveAccount.RefreshFromServer();
    // If the data check fails, the panels stay hidden until OnGetConf removes the wait view.
    this.SetWaitView(!UIGoldGiveWindow.CheckShowPreCondition());
  }
  public void BeforeHide() { }
  public void OnHide()
  {
    WindowSystem.Current?.Hide("UIGoldGiveSetupWindow");
  }

  private static bool CheckShowPreCondition() => DataCenterVip.CheckData();

  private void SetWaitView(bool wait)
  {
    // The WindowHost's Model owns the wait spinner; without a WindowHost only the panels change.
    BaseWindow win = ((UnityEngine.Component) this).GetComponent<WindowHost>()?.Model;
    if (wait) win?.ShowWait(); else win?.HideWait();
    if ((UnityEngine.Object) this.top != (UnityEngine.Object) null)
      ((Component) this.top).gameObject.SetActive(!wait);
    if ((UnityEngine.Object) this.content != (UnityEngine.Object) null)
      ((Component) this.content).gameObject.SetActive(!wait);
    if ((UnityEngine.Object) this.ggProgress != (UnityEngine.Object) null)
      ((Component) this.ggProgress).gameObject.SetActive(!wait);
    // Everything below runs only when the wait view is being removed.
    if (wait) return;
    // The top bar fills its input and requests the search. The content is flagged as search view,
    // so OnDetailInfos ignores history results that arrive afterward.
    if (this.mSearchId.HasValue)
    {
      this.top?.SetSearchView(this.mSearchId.Value);
      this.content?.SetIsSearchView(true);
    }
    this.ggProgress?.RefreshBar();
    // The progress bar ends up visible only when GoldGiveAccount.OpenGoldGiveLevel is true,
    // overriding the activation above.
    if (!((UnityEngine.Object) this.ggProgress != (UnityEngine.Object) null)) return;
    ((Component) this.ggProgress).gameObject.SetActive(GoldGiveAccount.OpenGoldGiveLevel);
  }

  private void OnGetConf()
  {
    // Unity's == override makes this check fail for a destroyed component, so an event arriving
    // after destruction is ignored.
    if (!((UnityEngine.Object) this != (UnityEngine.Object) null)) return;
    this.SetWaitView(false);
    this.top?.RefreshUI();
  }

  /// <summary>
  /// Only records the id; it takes effect at the next SetWaitView(false).
  /// </summary>
  public void SetSearchView(long userId) => this.mSearchId = new long?(userId);

  private void UIGoldGiveLevelProgress() => UIGoldGiveLevelWindow.Show();
  public void OnButtonClick(string clicked, LuaHost target)
  {
    if (clicked == "UIGoldGiveLevelProgress") this.UIGoldGiveLevelProgress();
    else Toast.NotInCloneYet(clicked);
  }
}
}
