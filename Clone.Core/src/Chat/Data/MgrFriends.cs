/*
 * Maintains the friend list in two forms: a paged display list (mItemIdList and mItemIdMap) and
 * mFriendIdMap, the friend set read by IsFriend, GetFriendCount and ForEachOnlineFriend.
 * ReqForInitData resets the display list and pager and requests page 1. Page results then fill the
 * list and refresh profiles, while AddItem and RemoveItem apply pushed changes to both forms.
 * Online/offline and gift-given messages update the shared PlayerBasicInfo records and raise
 * events. mDirtyIdMap holds removals that arrived before the id's page, so that page skips them.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Numbers;
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data
{
    public sealed class MgrFriends
    {
        private readonly ChatContext mCtx;
        public readonly TcpSequencePager pager = new TcpSequencePager();
        /// <summary>
        /// Set true when a session starts and cleared by ReqForInitData.
        /// </summary>
        public bool needRequestInit = true;
        public readonly LuaEvent<int, long, bool> onItem = new LuaEvent<int, long, bool>();
        public readonly LuaEvent<long, bool> onFriendChanged = new LuaEvent<long, bool>();
        public readonly LuaEvent<long> onFriendOnOffline = new LuaEvent<long>();
        public readonly LuaEvent<long, bool> onFriendCanGivePresent = new LuaEvent<long, bool>();
        private readonly List<long> mItemIdList = new List<long>();
        private readonly HashSet<long> mItemIdMap = new HashSet<long>();
        /// <summary>
        /// Changed only through SetIsFriend, which is called by AddItem and RemoveItem; page loads
        /// do not touch it.
        /// </summary>
        private readonly HashSet<long> mFriendIdMap = new HashSet<long>();
        private readonly HashSet<long> mDirtyIdMap = new HashSet<long>();

        public MgrFriends(ChatContext ctx)
        {
            mCtx = ctx;
        }

        public void OnSessionUp()
        {
            needRequestInit = true;
            mItemIdList.Clear();
            mItemIdMap.Clear();
            mFriendIdMap.Clear();
            mDirtyIdMap.Clear();
        }

        public void OnSessionDown()
        {
            pager.Upgrade();
        }

        /// <summary>
        /// Clears the display data and calls pager.Upgrade before requesting page 1. The friend set
        /// is not cleared here.
        /// </summary>
        public void ReqForInitData()
        {
            needRequestInit = false;
            mItemIdList.Clear();
            mItemIdMap.Clear();
            mDirtyIdMap.Clear();
            pager.Upgrade();
            ReqByPage(1);
        }

        public void ReqByPage(int page)
        {
            pager.ReqByPage(p => FriendMsgLayer.SendPullAllFriend(mCtx, p), page);
        }

        public void ReqNextPage()
        {
            pager.ReqNextPage(p => FriendMsgLayer.SendPullAllFriend(mCtx, p));
        }

        /// <summary>
        /// The pager is told only on the last sub-page of the response.
        /// </summary>
        public void OnPullFriendsRst(Chat_SC_PullAllFriend_Rst msg)
        {
            AddRange(msg.data);
            if (msg.data.page_index >= msg.data.page_count - 1)
            {
                pager.Response(msg.page, msg.total, msg.count);
            }
        }

        /// <summary>
        /// Marks the friend in msg.param as unable to receive another gift. The tip shows the
        /// per-present gold, scaled by GoldScale to two decimals, and 0 when there is no VIP
        /// config.
        /// </summary>
        public void OnGivePresentRst(Chat_SC_GiveFriendGift_Rst msg)
        {
            SetCanGivePresent(msg.param, false);
            var vip = mCtx.Friends.GetConfig().GetVipConfig();
            var jq = NumberUtil.GetDisplayJQ(vip?.perPresentGoldNum ?? 0, mCtx.Host.GoldScale);
            mCtx.Friends.ShowFmtTransTips("赠送成功，好友获得了{1}金币", false, NumberUtil.Number2stringWithDecimal(jq, 2));
        }

        /// <summary>
        /// A state of 1 means online and refreshes the full profile from the payload. Going offline
        /// creates a record only if none is cached, then resets lastOnlineTime to 0 with a fresh
        /// timestamp.
        /// </summary>
        public void OnOnOffline(Chat_SC_PlayerOnline_Msg msg)
        {
            var dataCenter = mCtx.Players;
            var userId = msg.data.user_id;
            var isOnline = msg.state == 1;
            var info = dataCenter.GetInfo(userId);
            if (isOnline)
            {
                info = dataCenter.UpdateInfo4Friend(msg.data);
            }
            else
            {
                if (info == null)
                {
                    info = dataCenter.UpdateInfo4Friend(msg.data);
                }
                info.friend.lastOnlineTime = 0;
                info.friend.lastOnlineTimeUpdateTime = mCtx.Host.RealtimeSinceStartup;
            }
            
            info.friend.isOnline = msg.state == 1;
            onFriendOnOffline.Invoke(userId);
        }

        /// <summary>
        /// 该方法仅会修改内部变量，不应被直接调用
        /// </summary>
        public bool SetIsFriend(long userId, bool isFriend)
        {
            // Returns false and logs on a duplicate add or on removal of an unknown id, so callers
            // raise onFriendChanged only on a real change.
            if (isFriend)
            {
                if (mFriendIdMap.Contains(userId))
                {
                    mCtx.Host.LogError("添加重复好友id");
                    return false;
                }
                mFriendIdMap.Add(userId);
            }
            else
            {
                if (!mFriendIdMap.Contains(userId))
                {
                    mCtx.Host.LogError("删除不存在的好友id");
                    return false;
                }
                mFriendIdMap.Remove(userId);
            }

            return true;
        }

        /// <summary>
        /// Refreshes each friend's profile with its gift state. A dirty id is skipped once and
        /// cleared, and ids already listed are not duplicated.
        /// </summary>
        private void AddRange(Chat_PlayerInfoPage page)
        {
            foreach (var info in page.data_array)
            {
                if (info == null)
                {
                    return;
                }
                mCtx.Players.UpdateInfo4Friend(info, null, info.gift_state);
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
        /// onFriendChanged fires only when the id is new to the friend set. The id is then appended
        /// to the display list at the end.
        /// </summary>
        public void AddItem(long userId)
        {
            if (SetIsFriend(userId, true))
            {
                onFriendChanged.Invoke(userId, true);
            }
            
            var index = mItemIdList.Count;
            mItemIdList.Add(userId);
            mItemIdMap.Add(userId);
            
            if (!pager.IsRequesting())
            {
                onItem.Invoke(index, userId, true);
            }
        }

        public void RemoveItem(long userId)
        {
            // The index is taken before the friend set changes. An unlisted id is marked dirty, so
            // its pending page does not add it back.
            var index = mItemIdList.IndexOf(userId);
            if (SetIsFriend(userId, false))
            {
                onFriendChanged.Invoke(userId, false);
            }
            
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
        
        private void SetCanGivePresent(long userId, bool isCanGive)
        {
            var info = mCtx.Players.GetInfo(userId);
            if (info != null)
            {
                info.friend.canGiveGift = isCanGive;
            }

            // The event fires even when no profile is cached for the id.
            onFriendCanGivePresent.Invoke(userId, isCanGive);
        }

        public bool IsFriend(long userId)
        {
            return mFriendIdMap.Contains(userId);
        }

        /// <summary>
        /// Requires friend-set membership and a cached profile whose isOnline is true. A null
        /// isOnline counts as offline.
        /// </summary>
        public bool IsFriendOnline(long userId)
        {
            if (!IsFriend(userId))
            {
                return false;
            }
            var info = mCtx.Players.GetInfo(userId);
            if (info != null)
            {
                return info.friend.isOnline == true;
            }

            return false;
        }

        public int GetFriendCount()
        {
            return mFriendIdMap.Count;
        }

        public List<PlayerBasicInfo> GetLuaArr()
        {
            var ret = new List<PlayerBasicInfo>();
            foreach (var uid in mItemIdList)
            {
                ret.Add(mCtx.Players.GetInfo(uid));
            }

            return ret;
        }

        /// <summary>
        /// Walks the friend set in the set's unspecified order, skipping ids with no cached profile
        /// or not marked online.
        /// </summary>
        public void ForEachOnlineFriend(Action<PlayerBasicInfo> func)
        {
            foreach (var uid in mFriendIdMap)
            {
                var info = mCtx.Players.GetInfo(uid);
                if (info != null && info.friend.isOnline == true)
                {
                    func(info);
                }
            }
        }
    }
}
