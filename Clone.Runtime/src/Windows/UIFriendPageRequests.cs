/*
 * Friend-requests tab that shows the paged list of incoming requests from the current chat
 * context's requests manager. OnEnable shows only the wait object, subscribes once, then draws the
 * loaded list or asks for page one. Every response or change refills the rows and keeps the scroll
 * offset. It asks for the next page when the last visible row nears the end, or when the pager has
 * new data and the rows are shorter than the viewport.
 */
using System.Collections.Generic;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Friend requests tab: list of incoming friend requests.</summary>
    /// <port_of>UIFriendPageRequests.lua</port_of>
    [PortOf("UIFriendPageRequests.lua")]
    public class UIFriendPageRequests : UIFriendPageBase, IClickHandler
    {
        /// <summary>
        /// The context subscribed to; null means no callbacks are registered.
        /// </summary>
        private ChatContext mSubbed;

        private CloneListView Osa => Host.Obj<CloneListView>("requestsOsa");
        public int RowCount => Osa != null && Osa.gameObject.activeInHierarchy ? Osa.Count : 0;

        private void OnEnable()
        {
            var ctx = ChatContext.Current;
            SetRequestsWaitView(true);
            // With no context nothing is requested or subscribed, so the wait object stays shown.
            if (ctx == null) return;
            var mgr = ctx.Friends.GetMgrRequests();
            if (mSubbed == null)
            {
                mSubbed = ctx;
                mgr.pager.onResponse.AddLuaCB(OnItems);
                mgr.onItem.AddLuaCB(OnItem);
            }
            if (mgr.pager.IsInitDataOK())
            {
                OnItems();                         // list already loaded, just draw it
            }
            else
            {
                // Page one's response arrives through OnItems, which hides the wait object and
                // draws.
                mgr.ReqByPage(1);
            }
        }

        private void OnDisable()
        {
            SetRequestsWaitView(false);
            if (mSubbed == null) return;
            var ctx = mSubbed;
            var mgr = ctx.Friends.GetMgrRequests();
            mgr.pager.onResponse.RemoveLuaCB(OnItems);
            mgr.onItem.RemoveLuaCB(OnItem);
            mSubbed = null;
        }

        private void OnItem(int itemIdx, long userId, bool isHas)
        {
            if (this == null || Osa == null) return;               // Lua: IsDestroyed()
            // Changes past the drawn rows skip the redraw; with 5 rows, index 6 is ignored.
            if (itemIdx > Osa.Count) return;
            Refill();
            // A request that is gone shortens the list, so more rows may be needed to fill the
            // viewport.
            if (!isHas) TryFillScreen();
        }

        private void OnItems()
        {
            if (this == null) return;
            // The list is hidden here along with every other child; Refill then turns on either
            // the list or the no-data object.
            SetRequestsWaitView(false);
            Refill();
            TryFillScreen();
        }

        private void Refill()
        {
            var items = ChatContext.Current != null
                ? ChatContext.Current.Friends.GetMgrRequests().GetLuaArr()
                : new List<PlayerBasicInfo>();
            SetHaveDataView(Osa, Host.Go("goNoDataState"), items.Count > 0);
            FillKeepScroll(Osa, items.Count, (go, i) => go.GetComponent<UIFriendItemRequest>()?.UpdateFromModel(items[i]));
            WatchScroll(Osa, TryReqNextPageData);                  // LoadMoreGetCell trigger
            TryReqNextPageData();
        }

        private void TryReqNextPageData()
        {
            var ctx = ChatContext.Current;
            if (ctx != null && LastVisibleNearEnd(Osa)) ctx.Friends.GetMgrRequests().ReqNextPage();
        }

        private void TryFillScreen()
        {
            var ctx = ChatContext.Current;
            if (ctx == null) return;
            var mgr = ctx.Friends.GetMgrRequests();
            if (!mgr.pager.HaveNewData()) return;
            // The next page's response leads to another OnItems and another check, so loading
            // repeats until the viewport is covered or the pager has nothing new.
            if (!IsDataEnoughToFillScreen(Osa)) mgr.ReqNextPage();
        }

        // Lua SetWaitView: hide every child, then toggle goWait; Refill shows the list or no-data state.
        private void SetRequestsWaitView(bool isWait)
        {
            foreach (Transform child in transform)
            {
                // Every child is hidden whatever isWait is; only goWait, set after them, follows the flag.
                child.gameObject.SetActive(false);
            }
            Host.Go("goWait")?.SetActive(isWait);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnAddFriend") Host.Port<UIToggle>("togglePageAdd")?.Select();
        }
    }
}
