using System;
using System.Collections.Generic;
using Clone.Core.App.Invite;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Shared behaviour of the two invite list pages — port of
    /// Windows/Component/InviteListPage.lua and InviteAwardOrHistoryListPage.lua,
    /// which differ only in the list bound (progress vs histories) and the
    /// per-row wiring.
    ///
    /// Code-only: the prefab obtains this as an added <see cref="MonoBehaviour"/>,
    /// with children bound via the prefab's LuaHost scene references.</summary>
    public abstract class InviteListPageBase : MonoBehaviour
    {
        LuaHost mHost;
        GameObject mGoNoRecords;
        GameObject mGoHaveRecords;
        CloneListView mOsa;
        ScrollRect mScroll;
        bool mCheckPending;

        MgrInviteList mSubscribed;

        /// <summary>The cached list this page displays (DataCenterInvite.Progress / .History).</summary>
        protected abstract MgrInviteList Mgr { get; }

        /// <summary>First-page request. Returns false to skip.</summary>
        protected abstract bool ReqFirstPage();

        /// <summary>Next-page request; false = nothing pending.</summary>
        protected abstract bool ReqNextPage();

        /// <summary>Fills one row — the subclass updates the row and registers
        /// its button callbacks.</summary>
        protected abstract void BindRow(GameObject row, InviteListItem item);

        protected LuaHost Host
        {
            get { return mHost ?? (mHost = LuaHost.Of(this)); }
        }

        /// <summary>The list view (binder: "osa").</summary>
        public CloneListView Osa
        {
            get
            {
                if (mOsa == null)
                    mOsa = Host.Go("osa")?.GetComponent<CloneListView>();
                return mOsa;
            }
        }

        /// <summary>True when the "no records" area is shown.</summary>
        public bool NoRecordsShown { get { return Host.Go("goNoRecords") != null && Host.Go("goNoRecords").activeSelf; } }

        public bool HaveRecordsShown { get { return Host.Go("goHaveRecords") != null && Host.Go("goHaveRecords").activeSelf; } }

        protected virtual void OnEnable()
        {
            SetHaveDataView(false);
            MgrInviteList list = Mgr;
            list.OnPageRes += OnPageRes;
            // OnDisable unsubscribes from this stored list, because Mgr may point at a different
            // one by then.
            mSubscribed = list; // remember the subscription: Mgr may change between OnEnable/OnDisable

            if (list.DataCount > 0)
            {
                // With cached rows the page fills at once and sends no request; an empty cache
                // asks for page 1.
                Reset(false);
                SetHaveDataView(true);
            }
            else
            {
                Reset(false); // empty grid/"no records" until the first page lands
                ReqFirstPage();
            }
        }

        protected virtual void OnDisable()
        {
            if (mScroll != null)
                mScroll.StopMovement();
            if (mSubscribed != null)
                mSubscribed.OnPageRes -= OnPageRes;
            mSubscribed = null;
            mCheckPending = false; // disabling stops the queued check coroutine
        }

        /// <summary>A page of the list arrived. Pages after the first keep the
        /// scroll position; the first page scrolls back to the top.</summary>
        void OnPageRes(int pageIndex)
        {
            // Unity's overloaded == is true for a destroyed component, so an event that arrives
            // after destruction is dropped.
            if (this == null)
                return;
            int count = Mgr.DataCount;
            SetHaveDataView(count > 0);
            // Only page 1 resets the scroll; later pages keep the current offset.
            Reset(pageIndex != 1);
            if (pageIndex == 1 && count > 0)
                ScrollToTop();
            TryFillView();
        }

        void TryFillView()
        {
            if (Mgr.Pager.HaveNewData() && !IsDataEnoughToFillScreen())
                ScheduleCheck();
        }

        void SetHaveDataView(bool haveData)
        {
            GameObject none = Host.Go("goNoRecords");
            GameObject have = Host.Go("goHaveRecords");
            if (none != null) none.SetActive(!haveData);
            if (have != null) have.SetActive(haveData);
        }

        /// <summary>Re-fill from the cached pool. keepScroll restores the
        /// content offset so a newly appended page does not yank the list.</summary>
        void Reset(bool keepScroll)
        {
            CloneListView osa = Osa;
            if (osa == null)
                return;

            // capture since Fill() re-creates the content
            IReadOnlyList<InviteListItem> rows = Mgr.Items;
            float offsetY = osa.content != null ? osa.content.anchoredPosition.y : 0f;

            osa.Fill(rows.Count, (go, i) => BindRow(go, rows[i]));
            EnsureScrollHook();

            if (keepScroll && osa.content != null && osa.viewport != null)
            {
                // The clamp keeps the old offset inside the new scroll range: content 800 high in
                // a 600 viewport allows 0 to 200.
                float maxY = Mathf.Max(0f, osa.content.sizeDelta.y - osa.viewport.rect.height);
                osa.content.anchoredPosition = new Vector2(
                    osa.content.anchoredPosition.x, Mathf.Clamp(offsetY, 0f, maxY));
            }
            if (rows.Count > 0)
                ScheduleCheck();
        }

        void ScrollToTop()
        {
            CloneListView osa = Osa;
            if (osa != null && osa.content != null)
            {
                osa.content.anchoredPosition = new Vector2(
                    osa.content.anchoredPosition.x, 0f);
            }
        }

        void EnsureScrollHook()
        {
            // The listener is added only once per page instance, so repeated Reset calls do not
            // stack handlers.
            if (mScroll != null || Osa == null)
                return;
            mScroll = Osa.GetComponent<ScrollRect>();
            if (mScroll != null)
                mScroll.onValueChanged.AddListener(_ => ScheduleCheck());
        }

        /// <summary>Port of InviteListPage.IsDataEnoughToFillScreen.</summary>
        public bool IsDataEnoughToFillScreen()
        {
            return Osa != null
                && Osa.content != null
                && Osa.viewport != null
                && Osa.content.sizeDelta.y >= Osa.viewport.rect.height;
        }

        /// <summary>Port of InviteListPage.OnGetLastVisibleCellViewIndex (0-based).</summary>
        public int LastVisibleIndex()
        {
            CloneListView osa = Osa;
            int count = Mgr.DataCount;
            if (osa == null || osa.content == null || osa.viewport == null
                || count == 0 || osa.Items.Count == 0)
                return count - 1;
            float step = ((RectTransform)osa.Items[0].transform).rect.height + osa.spacing;
            if (step <= 0f)
                return count - 1;
            // Rows of 100 with spacing 0, padTop 0, offset 250 and viewport 400 give ceil(6.5)-1 =
            // 6.
            int index = Mathf.CeilToInt(
                (osa.content.anchoredPosition.y - osa.padTop + osa.viewport.rect.height) / step) - 1;
            return Mathf.Clamp(index, 0, count - 1);
        }

        void ScheduleCheck()
        {
            // At most one check is queued at a time, and none while the component is inactive,
            // because StartCoroutine would fail then.
            if (mCheckPending || !isActiveAndEnabled)
                return;
            mCheckPending = true;
            StartCoroutine(CheckNextPage());
        }

        System.Collections.IEnumerator CheckNextPage()
        {
            yield return null; // one frame for the grid to lay out
            mCheckPending = false;

            int count = Mgr.DataCount;
            // next page when nearing the end or when the rows cannot fill
            // the screen (the server says more exist)
            bool needPage = Mgr.Pager.HaveNewData() && !IsDataEnoughToFillScreen();
            // Asks for more when at most 4 rows remain below the last visible one; ReqNextPage
            // itself decides whether a request is sent.
            if (count > 0 && (count - LastVisibleIndex() <= 4 || needPage))
                ReqNextPage();
        }
    }
}
