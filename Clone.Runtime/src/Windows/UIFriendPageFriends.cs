/*
 * Friends tab that draws the paged friend list from the current chat context's friends manager. It
 * stays in step with that manager's page responses and per-friend changes. OnEnable shows the wait
 * view, subscribes once, then asks for initial data, asks for page one, or draws at once. Each
 * redraw requests the next page when the last visible row nears the end or the rows fall short of
 * the viewport.
 */
using System.Collections.Generic;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Friends tab: list of friends (with online status).</summary>
    /// <port_of>UIFriendPageFriends.lua</port_of>
    [PortOf("UIFriendPageFriends.lua")]
    public class UIFriendPageFriends : UIFriendPageBase, IClickHandler
    {
        /// <summary>
        /// Stores the context subscribed to, so OnDisable removes the callbacks from that same
        /// context.
        /// </summary>
        private ChatContext mSubbed;

        private CloneListView Osa => Host.Obj<CloneListView>("friendsOsa");
        public int RowCount => Osa != null && Osa.gameObject.activeInHierarchy ? Osa.Count : 0;

        private void OnEnable()
        {
            var ctx = ChatContext.Current;
            SetWaitView(true);
            if (ctx != null)
            {
                var mgr = ctx.Friends.GetMgrFriends();
                if (mSubbed == null)
                {
                    mSubbed = ctx;
                    mgr.pager.onResponse.AddLuaCB(OnItems);
                    mgr.onItem.AddLuaCB(OnItem);
                }
                // Only one of the three branches runs; the last one draws without sending any
                // request.
                if (mgr.needRequestInit)
                {
                    mgr.ReqForInitData();
                }
                else if (!mgr.pager.IsInitDataOK())
                {
                    mgr.ReqByPage(1);
                }
                else
                {
                    OnItems();                                     // draw immediately
                }
            }
            // Without a context the jump-to-add button shows, since the type falls back to 1.
            var useType = ctx != null ? ctx.Friends.useType : 1;
            Host.Go("goBtnJumpToAdd")?.SetActive(useType == 1);
        }

        private void OnDisable()
        {
            SetWaitView(false);
            if (mSubbed == null) return;
            var ctx = mSubbed;
            var mgr = ctx.Friends.GetMgrFriends();
            mgr.pager.onResponse.RemoveLuaCB(OnItems);
            mgr.onItem.RemoveLuaCB(OnItem);
            mSubbed = null;
        }

        private void OnItem(int itemIdx, long userId, bool isFriend)
        {
            if (this == null || Osa == null) return;               // Lua: IsDestroyed()
            if (itemIdx > Osa.Count) return;                       // Lua: change beyond the drawn rows, no need to Refill
            Refill();
            // A removal shortens the list, so the viewport may need another page to fill it.
            if (!isFriend) TryFillScreen();
        }

        private void OnItems()
        {
            if (this == null) return;
            SetWaitView(false);
            Refill();
            TryFillScreen();
        }

        private void Refill()
        {
            var items = ChatContext.Current != null
                ? ChatContext.Current.Friends.GetMgrFriends().GetLuaArr()
                : new List<PlayerBasicInfo>();
            SetHaveDataView(Osa, Host.Go("goNoDataState"), items.Count > 0);
            FillKeepScroll(Osa, items.Count, (go, i) => go.GetComponent<UIFriendItem>()?.UpdateFromModel(items[i]));
            // The base class adds a listener only once per scroll rect, so repeated refills add no
            // more listeners.
            WatchScroll(Osa, TryReqNextPageData);                  // LoadMoreGetCell trigger
            TryReqNextPageData();
        }

        private void TryReqNextPageData()
        {
            var ctx = ChatContext.Current;
            if (ctx != null && LastVisibleNearEnd(Osa)) ctx.Friends.GetMgrFriends().ReqNextPage();
        }

        private void TryFillScreen()
        {
            var ctx = ChatContext.Current;
            if (ctx == null) return;
            var mgr = ctx.Friends.GetMgrFriends();
            if (!mgr.pager.HaveNewData()) return;
            // The response returns through OnItems, which calls this again, so short pages keep
            // fetching until the screen is covered or nothing new arrives.
            if (!IsDataEnoughToFillScreen(Osa)) mgr.ReqNextPage();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnAddFriend") Host.Port<UIToggle>("togglePageAdd")?.Select();
        }
    }
}
