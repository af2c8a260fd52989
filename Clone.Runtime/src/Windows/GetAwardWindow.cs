using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App;
using Clone.Core.App.Props;
using Clone.Core.App.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 044 "恭喜获得" (Congratulations): the full-screen reward
    /// panel. SetInfo resolves config.prop (name, number icon or name-only) and builds the
    /// visible rows inside the one local CloneListView; OnClickBtnGet fires each row's
    /// collect-now and closes the host.
    /// </summary>
    [PortOf("GetAwardWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class GetAwardWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "GetAwardWindow";

        readonly List<GetAwardItem> mVisible = new List<GetAwardItem>();
        GetAwardList mList;
        Action mCallBack;
        double mAutoCloseTime;
        Coroutine mAutoCloseCo;

        /// <summary>The materialized panel rows, one per prop, bound to the list
        /// items.</summary>
        public List<GetAwardEntry> Rows { get; private set; } = new List<GetAwardEntry>();

        /// <summary>Reward rows that live on the visible screen, in bind order.</summary>
        public IReadOnlyList<GetAwardItem> VisibleItems => mVisible;

        LuaHost Host => LuaHost.Of(this);

        GameObject BtnGet => Host.Go("btnGet");
        CloneListView Osa => Host.Port<CloneListView>("osa");

        void Awake() { }

        public void BeforeShow() { }

        public void OnShow()
        {
            SetPanel();
            SetAutoClose();
        }

        void SetPanel()
        {
            // Bind the rows, then keep the visible ones.
            mVisible.Clear();
            // Rows are reset before the pairing check, so an unpaired or absent list shows an
            // empty panel.
            Rows = new List<GetAwardEntry>();
            // Unpaired id/number lists bind no rows at all.
            if (mList == null || !mList.Paired) return;
            Rows = mList.PanelRows(PropConfig.Table);

            CloneListView osa = Osa;
            if (osa == null)
            {
                Debug.LogWarning(
                    "[Clone windows] 044: the OSA list is missing (run client/Tools/import_all.cmd)");
                return;
            }
            List<GetAwardEntry> rows = Rows;
            // The fill callback holds this list, not the Rows property, so a later SetPanel does
            // not remap old rows.
            osa.Fill(rows.Count, (go, i) =>
            {
                var item = go.GetComponent<GetAwardItem>();
                if (item != null) item.UpdateFromModel(rows[i]);
            });
            // A content that fits beside the gift box centers, and one that overflows keeps
            // growing from the left.
            CenterShortList(osa);
            osa.ScrollToEnd();
            bool scrollable = IsDataEnoughToFillScreen(osa);
            // The scroll view is enabled only while the data overflows the viewport.
            var scroll = osa.GetComponent<ScrollRect>();
            if (scroll != null) scroll.enabled = scrollable;
            // Visibility is judged after scrolling, so only rows inside the viewport animate and
            // collect.
            foreach (GameObject go in osa.Items)
            {
                if (go == null) continue;
                if (IsVisible(osa, (RectTransform)go.transform))
                    mVisible.Add(go.GetComponent<GetAwardItem>());
            }
            int n = mVisible.Count;
            for (int i = 0; i < n; i++)
                if (mVisible[i] != null) mVisible[i].SetDelay(GetAwardList.ItemDelay(i, n));
            CloneApp.Note($"044 panel: {rows.Count} item(s) [{string.Join(" ", rows)}], " +
                          $"visible {n}, scroll {scrollable}");
        }

        /// <summary>The ported lua moves the box to local x 0 when the content is narrower than
        /// fillWidth, centering it around the side gift box. Only for the horizontal
        /// gravity-left list; a reversed list shifts the other way.</summary>
        static void CenterShortList(CloneListView osa)
        {
            // Vertical lists, other gravities (1 is start, the left of a horizontal list), empty
            // lists or ones without a viewport are left as laid out.
            if (osa.gravity != 1 || osa.Vertical || osa.Count == 0 ||
                osa.viewport == null) return;
            float w = ((RectTransform)osa.Items[0].transform).rect.width;
            // Content width: with pads 10+10, 3 items of 100 and spacing 20, width is 20+300+40 =
            // 360.
            float width = osa.padLeft + osa.padRight + osa.Count * w + (osa.Count - 1) * osa.spacing;
            float vw = osa.viewport.rect.width;
            // A list as wide as the viewport or wider is not shifted.
            if (width >= vw) return;
            // Half the slack: a 360 list in a 600 viewport moves 120 right, or left when reversed.
            float shift = (vw - width) * 0.5f * (osa.reverse ? -1f : 1f);
            foreach (GameObject item in osa.Items)
            {
                var rt = (RectTransform)item.transform;
                rt.anchoredPosition += new Vector2(shift, 0);
            }
        }

        /// <summary>GetAwardItem.lua UpdateFromModel's decision: the box story fills the viewport
        /// on width, a dialog story on height.</summary>
        static bool IsDataEnoughToFillScreen(CloneListView osa)
        {
            var content = osa.content;
            var viewport = osa.viewport;
            if (content == null || viewport == null) return false;
            // The 0.5 unit margin keeps a list that just fits from counting as scrollable through
            // rounding.
            if (!osa.Vertical) return ItemsWidth(osa) > viewport.rect.width + 0.5f;
            return content.rect.height > viewport.rect.height + 0.5f;
        }

        static float ItemsWidth(CloneListView osa)
        {
            // Assumes all items share the first item's width.
            if (osa.Count == 0) return 0f;
            float w = ((RectTransform)osa.Items[0].transform).rect.width;
            return osa.padLeft + osa.padRight + osa.Count * w + (osa.Count - 1) * osa.spacing;
        }

        /// <summary>IsInMaskRangeXExcludeBorder + IsInMaskRangeYExcludeBorder: the item's
        /// world rect overlaps the viewport's on both axes, past a small border.</summary>
        static bool IsVisible(CloneListView osa, RectTransform item)
        {
            RectTransform viewport = osa.viewport != null
                ? osa.viewport
                : (RectTransform)osa.transform;
            var ic = new Vector3[4];
            var vc = new Vector3[4];
            item.GetWorldCorners(ic);
            viewport.GetWorldCorners(vc);
            // world corners are ordered bottom-left, top-left, top-right, bottom-right
            return ic[2].x > vc[0].x + 0.01f && ic[0].x < vc[2].x - 0.01f &&
                   ic[2].y > vc[0].y + 0.01f && ic[0].y < vc[2].y - 0.01f;
        }

        void SetAutoClose()
        {
            GameObject btnGet = BtnGet;
            // A positive auto-close time hides the Get button and closes by timer; zero or less
            // needs the button.
            if (mAutoCloseTime > 0)
            {
                if (btnGet != null) btnGet.SetActive(false);
                // Cancels a timer left by an earlier show before starting another.
                StopAudoClose();
                mAutoCloseCo = StartCoroutine(AutoClose(mAutoCloseTime));
            }
            else if (btnGet != null)
            {
                btnGet.SetActive(true);
            }
        }

        IEnumerator AutoClose(double seconds)
        {
            yield return new WaitForSeconds((float)seconds);
            // CS001_AutoClose swaps getFunctionBtn._clickHandler to the same OnClickBtnGet.
            OnClickBtnGet();
        }

        void StopAudoClose()
        {
            if (mAutoCloseCo != null) StopCoroutine(mAutoCloseCo);
            mAutoCloseCo = null;
        }

        public void BeforeHide() { }

        public void OnHide()
        {
            StopAudoClose();
            // The callback runs on every hide, manual or timed.
            mCallBack?.Invoke();
        }

        // ============================= public calls ==============================

        /// <summary>
        /// GetAwardWindow.lua SimpleSetInfo(_, propIds, propNums, cb): the reward packet and the
        /// legacy HUD popup (AwardManager.ShowGetAwardWindow). The AwardManager overload ends in
        /// 033 (PriorityType.First).
        /// </summary>
        public void SimpleSetInfo(IReadOnlyList<string> propIds, IReadOnlyList<string> propNums)
            => SetInfo(propIds, propNums, null, 0, null);

        public void SimpleSetInfo(long propId, long propNum)
            => SetInfo(new[] { propId }, new[] { propNum }, null, 0, null);

        /// <summary>GetAwardWindow.lua SetInfo: id/number lists pair by index; the cb, the
        /// autoCloseTime (0 = manual button) and the fly switch belong to it.</summary>
        public void SetInfo(IReadOnlyList<string> propIds, IReadOnlyList<string> propNums,
            Action cb = null, double autoCloseTime = 0, bool? needFly = null)
        {
            var list = GetAwardList.FromInfo(propIds, propNums, needFly, PropConfig.Table);
            // A null list, from input FromInfo rejects, keeps the previous state, callback and
            // timer.
            if (list == null) return;
            Apply(list, cb, autoCloseTime);
        }

        /// <summary>The numeric overload of SetInfo: ids and numbers already parsed.</summary>
        public void SetInfo(IReadOnlyList<long> propIds, IReadOnlyList<long> propNums,
            Action cb = null, double autoCloseTime = 0, bool? needFly = null)
        {
            var list = GetAwardList.FromInfo(propIds, propNums, needFly, PropConfig.Table);
            if (list == null) return;
            Apply(list, cb, autoCloseTime);
        }

        void Apply(GetAwardList list, Action cb, double autoCloseTime)
        {
            mList = list;
            mCallBack = cb;
            mAutoCloseTime = autoCloseTime;
            SetPropData(list);
            // Phone card id 7000 is only noted here.
            if (list.PropIds.Contains(7000))
                CloneApp.Note("044: a phone card was received; " +
                    "the redeem window (DataCenterAward:DoSomeGetAward) is not in the clone");
        }

        /// <summary>GetAwardWindow.lua SetPropData: gold joins the sign-in accumulator; every
        /// other prop but 1 would go to the bag, which the clone does not have, so it is
        /// only noted.</summary>
        static void SetPropData(GetAwardList list)
        {
            // The gold total is added as soon as the list is applied, before any row animates or
            // the window shows.
            AccountJQ.AddJQ(list.GoldTotal);
            for (int i = 0; i < list.PropIds.Count; i++)
            {
                long propId = list.PropIds[i];
                // Gold 0 and prop 1 are skipped; every other id is only noted.
                if (propId != 0 && propId != 1)
                    CloneApp.Note($"044: prop {propId} goes to the bag (BagWindowData:AddCountById / EquipPropByIds): no bag in the clone yet");
            }
        }

        /// <summary>GetAwardWindow.lua SetKVInfo/KVParse (the .lua twice-misspells
        /// that token): table keys are the prop ids, values the numbers.</summary>
        public void SetKVInfo(JObject table, Action cb = null, double autoCloseTime = 0, bool? needFly = null)
        {
            var ids = new List<string>();
            var nums = new List<string>();
            if (table != null)
                foreach (KeyValuePair<string, JToken> kv in table)
                {
                    ids.Add(kv.Key);
                    // Non-scalar values become null numbers for FromInfo to handle.
                    nums.Add(kv.Value is JValue v
                        ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : null);
                }
            SetInfo(ids, nums, cb, autoCloseTime, needFly);
        }

        // ============================== targets ==================================

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == nameof(OnClickBtnGet))
                OnClickBtnGet();
            else
                Toast.NotInCloneYet(clicked);
        }

        /// <summary>GetAwardWindow.lua OnClickBtnGet: every live row collects now.</summary>
        public void OnClickBtnGet()
        {
            // A copy is iterated because hiding the window can change mVisible.
            foreach (GetAwardItem item in mVisible.ToArray())
                if (item != null) item.OnGetStart();
            // Hiding fires OnHide and the callback after every row has started collecting.
            GetComponent<WindowHost>()?.Hide();
        }

        /// <summary>Open the shared reward window, fill it through <paramref name="setInfo"/>.
        /// When the popup is not in the bundle the award is credited directly so the balance
        /// still updates; returns false in that case.</summary>
        public static bool ShowAsync(Action<GetAwardWindow> setInfo, long fallbackGold = 0)
        {
            bool set = false;
            WindowSystem sys = WindowSystem.Current;
            if (sys != null && WindowRegistry.Has(WindowName))
            {
                // Relies on the show callback running synchronously; otherwise set is still false
                // and the fallback also credits the gold.
                sys.UI.ShowWindow(WindowName, w =>
                {
                    var popup = (w.View as WindowHost)?.GetComponent<GetAwardWindow>();
                    if (popup == null) return;
                    set = true;
                    setInfo?.Invoke(popup);
                });
                if (set) return true;
            }
            Debug.LogWarning("[Clone windows] 044 GetAwardWindow is not imported: the award is credited without it");
            // The fallback credits only fallbackGold; other props in the award are lost here.
            AccountJQ.AddJQ(fallbackGold);
            AccountJQ.InvokeRefreshJQEvent();
            Toast.NotInCloneYet("044 GetAwardWindow");
            return false;
        }

        public static List<string> SplitAward(string s)
        {
            var list = new List<string>();
            // Null or empty gives an empty list; otherwise pieces are not trimmed and empty pieces
            // are kept.
            if (string.IsNullOrEmpty(s)) return list;
            list.AddRange(s.Split(','));
            return list;
        }
    }
}
