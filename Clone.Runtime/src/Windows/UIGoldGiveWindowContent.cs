/*
 * Shows the list of players under the gold-giving window: either today's giving history, fetched
 * page by page, or the result of a player search. OnEnable shows a wait view, subscribes to the
 * history and search events of DataCenterGoldGive and, outside search mode, requests the first
 * history page. OnDetailInfos and OnSearchInfo then refill the list view. OnScrolled and
 * TryFillScreen request more history when the visible rows near the end. The mIsSearchView flag
 * decides which of the two event streams may write into the list, and OnDisable resets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIGoldGiveWindowContent.lua")]
public class UIGoldGiveWindowContent : UIFriendPageBase
{
  private const int NearEndRows = 2;

  private bool mIsSearchView;
  private CloneListView mOsa;
  private UnityEngine.GameObject mGoWait;
  private UnityEngine.GameObject mGoNoData;
  private bool mInit;

  public CloneListView Osa { get
  { EnsureInit(); return this.mOsa; } }
  /// <summary>
  /// Reports 0 when the list view is missing or inactive, as it is during the wait and no-data
  /// views.
  /// </summary>
  public int RowCount => ((UnityEngine.Object) this.Osa != (UnityEngine.Object) null && this.Osa.gameObject.activeInHierarchy) ? this.Osa.Count : 0;

  private void EnsureInit()
  {
    if (this.mInit) return;
    this.mInit = true;
    this.mOsa      = this.Host.Obj<CloneListView>("osa");
    this.mGoWait   = this.Host.Go("goWait");
    this.mGoNoData = this.Host.Go("goNoData");
  }

  private void OnEnable()
  {
    this.EnsureInit();
    // Starts in the wait state; the first history or search event replaces it.
    this.ShowWaitView(true);
    this.SubEvent(true);
    // In search mode no history request is made.
    if (this.mIsSearchView) return;
    DataCenterGoldGive.Get().mgrTodayHistory.Req();
  }

  private void OnDisable()
  {
    this.SubEvent(false);
    this.mIsSearchView = false;
    // Moves the content back to the origin so the next opening starts at the top of the list.
    if ((UnityEngine.Object) this.mOsa != (UnityEngine.Object) null && (UnityEngine.Object) this.mOsa.content != (UnityEngine.Object) null)
      this.mOsa.content.anchoredPosition = UnityEngine.Vector2.zero;
    this.gameObject.SetActive(false);
  }

  public bool IsSearchView() => this.mIsSearchView;
  public void SetIsSearchView(bool b) => this.mIsSearchView = b;

  private void SubEvent(bool sub)
  {
    DataCenterGoldGive dc = DataCenterGoldGive.Get();
    if (sub)
    {
      dc.mgrTodayHistory.onDetailInfos.AddLuaCB((Action<List<GoldGivePlayerInfo>>) this.OnDetailInfos);
      dc.mgrSearchPlayer.onSearchInfo.AddLuaCB(new Action<List<GoldGivePlayerInfo>, bool>(this.OnSearchInfo));
    }
    else
    {
      dc.mgrTodayHistory.onDetailInfos.RemoveLuaCB((Action<List<GoldGivePlayerInfo>>) this.OnDetailInfos);
      dc.mgrSearchPlayer.onSearchInfo.RemoveLuaCB(new Action<List<GoldGivePlayerInfo>, bool>(this.OnSearchInfo));
    }
  }

  /// <summary>
  /// Exactly one view ends up active: wait when waiting, the list when not waiting and there is
  /// data, and no-data otherwise.
  /// </summary>
  private void ShowWaitView(bool wait, bool hasData = false)
  {
    this.EnsureInit();
    if ((UnityEngine.Object) this.mGoWait != (UnityEngine.Object) null)
      this.mGoWait.SetActive(wait);
    if ((UnityEngine.Object) this.mOsa != (UnityEngine.Object) null)
      ((Component) this.mOsa).gameObject.SetActive(!wait && hasData);
    if (!((UnityEngine.Object) this.mGoNoData != (UnityEngine.Object) null))
      return;
    this.mGoNoData.SetActive(!wait && !hasData);
  }

  private void OnDetailInfos(List<GoldGivePlayerInfo> infoArr)
  {
    // History results are dropped while in search mode and after the component is destroyed.
    if (!((UnityEngine.Object) this != (UnityEngine.Object) null) || this.mIsSearchView) return;
    // An empty page switches to the no-data view without refilling the list.
    bool hasData = infoArr.Count > 0;
    this.ShowWaitView(false, hasData);
    if (hasData)
      this.Refill(infoArr);
    // Runs even after an empty page, so more pages are requested while the manager reports new
    // data.
    this.TryFillScreen();
  }

  private void TryFillScreen()
  {
    MgrGoldGiveTodayHistory mgr = DataCenterGoldGive.Get().mgrTodayHistory;
    // Requests another page only when the manager has new data and the rows don't yet fill the
    // list view. Each response comes back through OnDetailInfos and calls this again, so pages
    // keep loading until the screen is full or the data runs out.
    if (!mgr.HaveNewData() || UIFriendPageBase.IsDataEnoughToFillScreen(this.mOsa)) return;
    mgr.Req();
  }

  private void OnSearchInfo(List<GoldGivePlayerInfo> ggInfos, bool isGgInvoke)
  {
    if (!((UnityEngine.Object) this != (UnityEngine.Object) null) || ggInfos == null) return;
    // A result flagged isGgInvoke is applied only when already in search mode; any other result
    // switches to search mode.
    if (isGgInvoke && !this.mIsSearchView) return;
    this.mIsSearchView = true;
    // Search results always show the list, even when ggInfos is empty.
    this.ShowWaitView(false, true);
    this.Refill(ggInfos);
  }

  private void Refill(List<GoldGivePlayerInfo> rows)
  {
    if ((UnityEngine.Object) this.mOsa == (UnityEngine.Object) null) return;
    // History pages keep the scroll position; a search result starts at the top.
    FillKeepScroll(this.mOsa, rows.Count, (Action<UnityEngine.GameObject, int>) ((go, i) => {
      // Each row is bound to rows[i]; a row without a UIGoldGiveToPlayerItem is left as it is.
      go.GetComponent<UIGoldGiveToPlayerItem>()?.UpdateFromModel(rows[i]);
    }));
    this.WatchScroll(this.mOsa, new Action(this.OnScrolled));
    if (this.mIsSearchView) this.mOsa.content.anchoredPosition = UnityEngine.Vector2.zero;
  }

  private void OnScrolled()
  {
    // Paging applies to history only and needs a non-empty list with a content rect.
    if (this.mIsSearchView || (UnityEngine.Object) this.mOsa == (UnityEngine.Object) null || (UnityEngine.Object) this.mOsa.content == (UnityEngine.Object) null || this.mOsa.Count == 0) return;
    UnityEngine.RectTransform vp = (UnityEngine.Object) this.mOsa.viewport != (UnityEngine.Object) null ? this.mOsa.viewport : (UnityEngine.RectTransform) ((Component) this.mOsa).transform;
    // Content y grows as the user scrolls down, so this is the deepest y still inside the
    // viewport. Rows sit at negative y, hence the sign flip below.
    float bottomVisibleY = this.mOsa.content.anchoredPosition.y + vp.rect.height;
    int deepest = -1;
    // Finds the last row whose top lies above the visible bottom. Example: 10 rows 100 high at y
    // 0, -100, …, a viewport 600 high and content y 400 give bottom 1000 and deepest 9. The same
    // rows with content y 0 give deepest 5.
    for (int i = 0; i < this.mOsa.Count; ++i)
    {
      UnityEngine.RectTransform rt = (UnityEngine.Object) this.mOsa.Items[i] != (UnityEngine.Object) null ? (UnityEngine.RectTransform) this.mOsa.Items[i].transform : (UnityEngine.RectTransform) null;
      if ((UnityEngine.Object) rt != (UnityEngine.Object) null && -rt.anchoredPosition.y < bottomVisibleY)
        deepest = i;
    }
    // Requests the next history page only when Count - deepest is at most 2. In the example above,
    // 10 - 9 = 1 requests a page and 10 - 5 = 5 does not.
    if (deepest < 0 || this.mOsa.Count - deepest > 2) return;
    DataCenterGoldGive.Get().mgrTodayHistory.Req();
  }
}
}
