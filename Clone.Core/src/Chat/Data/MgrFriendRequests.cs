/*
 * Tracks pending friend applications as an ordered id list and a request count that drives the
 * "Request" red dot. Pages are pulled through pager into the list, and AddItem and RemoveItem
 * apply pushed changes. mDirtyIdMap remembers removals of ids not yet loaded, so a later page that
 * still carries them skips them once. OnSessionUp clears all three collections and OnSessionDown
 * calls pager.Upgrade.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data
{
    public sealed class MgrFriendRequests
    {
        private readonly ChatContext mCtx;
        public readonly TcpSequencePager pager = new TcpSequencePager();
        public readonly LuaEvent<int, long, bool> onItem = new LuaEvent<int, long, bool>();
        private readonly List<long> mItemIdList = new List<long>();
        private readonly HashSet<long> mItemIdMap = new HashSet<long>();
        /// <summary>
        /// Ids removed before their page arrived. Each entry is consumed by the first page entry
        /// that matches it.
        /// </summary>
        private readonly HashSet<long> mDirtyIdMap = new HashSet<long>();
        /// <summary>
        /// Set to the server's value by OnApplyInfoMsg and moved by one by AddItem and RemoveItem.
        /// </summary>
        public int requestNum = 0;

        public MgrFriendRequests(ChatContext ctx)
        {
            mCtx = ctx;
        }

        public void OnSessionUp()
        {
            mItemIdList.Clear();
            mItemIdMap.Clear();
            mDirtyIdMap.Clear();
        }

        public void OnSessionDown()
        {
            pager.Upgrade();
        }

        public void ReqNextPage()
        {
            pager.ReqNextPage(p => FriendMsgLayer.SendPullRequests(mCtx, p));
        }

        public void ReqByPage(int pageIndex)
        {
            pager.ReqByPage(p => FriendMsgLayer.SendPullRequests(mCtx, p), pageIndex);
        }

        /// <summary>
        /// The pager is told only on the last sub-page. Unlike the present list, no next page is
        /// requested automatically.
        /// </summary>
        public void OnPullRequestsRst(Chat_SC_PullFriendApply_Rst msg)
        {
            AddRange(msg.data);
            if (msg.data.page_index >= msg.data.page_count - 1)
            {
                pager.Response(msg.page, msg.total, msg.count);
            }
        }

        /// <summary>
        /// Overwrites the local count with the server's value and resyncs the red dot.
        /// </summary>
        public void OnApplyInfoMsg(Chat_SC_ApplyInfo_Msg msg)
        {
            requestNum = msg.current_apply;
            RefreshRedDotState();
        }

        /// <summary>
        /// Refreshes each applicant's profile. A dirty id is skipped and cleared from the dirty
        /// set, and ids already listed are not duplicated.
        /// </summary>
        private void AddRange(Chat_ApplyPlayerInfoPage page)
        {
            foreach (var info in page.data_array)
            {
                if (info == null)
                {
                    return;
                }
                mCtx.Players.UpdateInfo4FriendApply(info);
                var userId = info.user_id;
                if (mDirtyIdMap.Contains(userId))
                {
                    mDirtyIdMap.Remove(userId);
                    continue;
                }

                if (!mItemIdMap.Contains(userId))
                {
                    mItemIdList.Add(userId);
                    mItemIdMap.Add(userId);
                }
            }
        }

        /// <summary>
        /// The newest application goes to the front, so onItem reports index 0.
        /// </summary>
        public void AddItem(long userId)
        {
            requestNum++;
            RefreshRedDotState();
            mItemIdList.Insert(0, userId);
            mItemIdMap.Add(userId);
            
            if (!pager.IsRequesting())
            {
                onItem.Invoke(0, userId, true);
            }
        }

        /// <summary>
        /// Decrements first. An id that is not listed yet is marked dirty, so the page that still
        /// contains it does not add it back.
        /// </summary>
        public void RemoveItem(long userId)
        {
            requestNum--;
            RefreshRedDotState();
            var index = mItemIdList.IndexOf(userId);
            if (index == -1)
            {
                mDirtyIdMap.Add(userId);
                return;
            }
            mItemIdList.RemoveAt(index);
            mItemIdMap.Remove(userId);

            if (!pager.IsRequesting())
            {
                onItem.Invoke(index, userId, false);
            }
        }

        public List<PlayerBasicInfo> GetLuaArr() {
            var ret = new List<PlayerBasicInfo>();
            foreach (var uid in mItemIdList)
            {
                ret.Add(mCtx.Players.GetInfo(uid));
            }

            return ret;
        }

        /// <summary>
        /// Applies only the difference, so the "Request" red dot ends equal to requestNum. The old
        /// and new values are logged.
        /// </summary>
        public void RefreshRedDotState()
        {
            var cur = mCtx.RedDots.GetCount("EFriendTreeNodeType", "Request");
            mCtx.Host.Log("申请红点变化, to: " + requestNum + ", cur: " + cur);
            mCtx.RedDots.ChangeCount("EFriendTreeNodeType", "Request", requestNum - cur);
        }
    }
}
