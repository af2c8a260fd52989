/*
 * Drives one paged leaderboard list: OnEnable builds a RankData for the subclass's RankType, shows
 * the wait view and asks for the first page. Each onGetData callback from that RankData refills
 * the "osa" list, the player's own row and the top-three slots. Scrolling, and a check one frame
 * after each fill, can ask for the next page once the view nears the end of the list. The list
 * rows, the own-row items and the top-three items all get the same RankData passed into
 * SetItemInfo. OnDisable removes the data handler and the scroll listener that OnEnable added.
 */
#nullable disable
using System;
using System.Collections;
using System.Collections.Generic;
using Clone.Runtime;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of <c>LuaPackage/UI/UIRankPageBase.lua</c>.</summary>
    [RequireComponent(typeof(LuaHost))]
    public abstract class UIRankPageBase : MonoBehaviour
    {
        /// <summary>
        /// Rebuilt on every OnEnable, so each time the page is shown it starts again from the first
        /// page.
        /// </summary>
        RankData mMgr;
        LuaHost mHost;
        /// <summary>
        /// Set by OnGetData. OnEnable checks it right after ReqFirstPage to find out whether the
        /// callback already ran during that call.
        /// </summary>
        bool mGotData;
        /// <summary>
        /// Stays false until the first fill, so only later fills restore the old scroll position.
        /// </summary>
        bool mFilled;
        /// <summary>
        /// The listener is kept in a field because RemoveListener in OnDisable needs the same
        /// delegate instance that was added.
        /// </summary>
        UnityEngine.Events.UnityAction<Vector2> mScrollCb;

        protected abstract int RankType { get; }

        void Awake()
        {
            mHost = LuaHost.Of(this);
        }

        void OnEnable()
        {
            if (mHost == null)
                mHost = LuaHost.Of(this);
            mMgr = new RankData(RankType);
            mMgr.onGetData += OnGetData;
            mGotData = false;
            mFilled = false;
            // The wait object is shown and the list and own-row objects are hidden until data
            // arrives.
            SetWaitView(true);
            mMgr.ReqFirstPage();
            // If ReqFirstPage did not raise onGetData during the call, the page is filled at once
            // from whatever the manager holds. This also hides the wait view.
            if (!mGotData)
                OnGetData();

            var osa = mHost.Obj<CloneListView>("osa");
            var sr = osa?.GetComponent<ScrollRect>();
            if (sr != null)
            {
                // The scroll offset is ignored. Each scroll change only checks whether the view is
                // close to the end of the list.
                mScrollCb = _ => TryReqNextPageData();
                sr.onValueChanged.AddListener(mScrollCb);
            }
        }

        void OnDisable()
        {
            if (mMgr != null)
                mMgr.onGetData -= OnGetData;
            var osa = mHost != null ? mHost.Obj<CloneListView>("osa") : null;
            var sr = osa?.GetComponent<ScrollRect>();
            if (sr != null && mScrollCb != null)
                sr.onValueChanged.RemoveListener(mScrollCb);
            mScrollCb = null;
        }

        /// <summary>
        /// An item counts as visible when its world-space vertical span overlaps the viewport.
        /// Corner 0 is the bottom-left and corner 1 is the top-left. The loop keeps the highest
        /// visible index. With 20 items and the last visible one at index 17, 20 - 17 = 3, so the
        /// next page is requested. At index 16 the difference is 4, so nothing is requested.
        /// </summary>
        void TryReqNextPageData()
        {
            var osa = mHost != null ? mHost.Obj<CloneListView>("osa") : null;
            if (mMgr == null || osa == null || osa.Count == 0
                || osa.viewport == null)
                return;
            int lastVisible = -1;
            var vc = new Vector3[4];
            osa.viewport.GetWorldCorners(vc);
            var ic = new Vector3[4];
            for (int i = 0; i < osa.Count; i++)
            {
                ((RectTransform)osa.Items[i].transform).GetWorldCorners(ic);
                if (ic[0].y < vc[1].y && ic[1].y > vc[0].y)
                    lastVisible = i;
            }
            if (lastVisible >= 0 && osa.Count - lastVisible <= 3)
                mMgr.ReqNextPage();
        }

        /// <summary>
        /// Runs one frame after a fill, so the new items are laid out before their corners are
        /// measured.
        /// </summary>
        IEnumerator TailNextFrame()
        {
            yield return null;
            TryReqNextPageData();
        }

        void SetWaitView(bool wait)
        {
            mHost.Go("waitObj")?.SetActive(wait);
            mHost.Port<CloneListView>("osa")?.gameObject.SetActive(!wait);
            mHost.Go("goMyInfoItem")?.SetActive(!wait);
        }

        void OnGetData()
        {
            // Unity's overloaded null check: it stops a late callback from touching a page that
            // has already been destroyed.
            if ((UnityEngine.Object)this == null)
                return;
            mGotData = true;
            SetWaitView(false);
            var osa = mHost.Obj<CloneListView>("osa");
            // When top-three slots exist, the list shows only the entries after the top three, and
            // SetTopThreeRank draws the first three.
            bool topThree = mHost.GoArray("topThreeRankItems").Count > 0;
            var rest = topThree ? mMgr.RestAfterTopThree() : mMgr.data;
            var fill = rest ?? new List<JObject>();
            // Keep scroll position across silent page-2/3 data merge.
            var scroll = osa != null && osa.content != null
                ? osa.content.anchoredPosition : Vector2.zero;
            osa?.Fill(fill.Count, (go, i) =>
                go.GetComponent<RankItemBase>()?.SetItemInfo(
                    fill[i], (int)fill[i]["rankNum"], mMgr));
            // On a refill, the content position saved before Fill is written back so the list does
            // not jump.
            if (mFilled && osa != null && osa.content != null)
                osa.content.anchoredPosition = scroll;
            mFilled = true;
            SetMyInfoView();
            SetTopThreeRank();
            // StartCoroutine cannot run on an inactive behaviour, so the follow-up page check is
            // skipped when the page is not active.
            if (isActiveAndEnabled)
                StartCoroutine(TailNextFrame());
        }

        void SetMyInfoView()
        {
            var s = CloneApp.Session;
            var my = new JObject {
                ["userName"] = s?.NickName ?? "", ["headFrameId"] = 0,
                ["iconUrl"] = "0", ["sexType"] = s?.SexType ?? 1,
                ["declaration"] = "", ["userId"] = s != null ? s.UserId : 0L,
                ["JQNum"] = mMgr.myJQ,
            };
            mHost.Port<RankItemBase>("myInfoItem")?.SetItemInfo(my, mMgr.myRank, mMgr);
            mHost.Port<RankItemBase>("newMyInfoItem")?.SetItemInfo(my, mMgr.myRank, mMgr);
        }

        void SetTopThreeRank()
        {
            var items = mHost.GoArray("topThreeRankItems");
            for (int i = 0; i < items.Count; i++)
            {
                var rank = items[i] != null ? items[i].GetComponent<RankItemBase>() : null;
                if (rank == null)
                    continue;
                // A slot past the end of the data is switched off through SetState(false). For
                // example, with two entries the third slot is hidden.
                if (i < mMgr.data.Count)
                {
                    rank.SetState(true);
                    rank.SetItemInfo(mMgr.data[i],
                        (int)mMgr.data[i]["rankNum"], mMgr);
                }
                else
                {
                    rank.SetState(false);
                }
            }
        }
    }

    /// <summary>Port of <c>UIRankPageGold.lua</c> — account-balance rank.</summary>
    [PortOf("UIRankPageGold.lua")]
    public class UIRankPageGold : UIRankPageBase
    {
        protected override int RankType => 1;
    }

    /// <summary>Port of <c>UIRankPageCZ.lua</c> — deposit rank.</summary>
    [PortOf("UIRankPageCZ.lua")]
    public class UIRankPageCZ : UIRankPageBase
    {
        protected override int RankType => 2;
    }

    /// <summary>Port of <c>UIRankPageGive.lua</c> — gift rank.</summary>
    [PortOf("UIRankPageGive.lua")]
    public class UIRankPageGive : UIRankPageBase
    {
        protected override int RankType => 3;
    }

    /// <summary>Port of <c>UIRankPageBGameScore.lua</c> — game-score rank.</summary>
    [PortOf("UIRankPageBGameScore.lua")]
    public class UIRankPageBGameScore : UIRankPageBase
    {
        protected override int RankType => 4;
    }
}
