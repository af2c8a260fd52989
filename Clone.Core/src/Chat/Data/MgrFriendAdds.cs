/*
 * Keeps the ordered list of searched player ids and answers whether a friend request may be sent
 * to a player. The list and the hash set hold the same ids: the list keeps insertion order for
 * display, and the set gives fast membership checks. Player details come from the context's player
 * store. canAdd changes are written there and announced through onCanAddChange.
 */
using System.Collections.Generic;

namespace Clone.Core.Chat.Data {
    /// <summary>推荐好友（搜索）列表 + 是否可申请（C# 版）。</summary>
    public sealed class MgrFriendAdds {
        private readonly ChatContext mCtx;

        /// <summary>
        /// Holds the display order. mItemIdMap mirrors it for lookup, and the two are only changed
        /// together.
        /// </summary>
        private readonly System.Collections.Generic.List<long> mItemIdList = new System.Collections.Generic.List<long>();
        private readonly System.Collections.Generic.HashSet<long> mItemIdMap = new System.Collections.Generic.HashSet<long>();

        /// <summary>搜索出的 id 列表。</summary>
        public readonly LuaEvent<System.Collections.Generic.List<long>> onSearchItem = new LuaEvent<System.Collections.Generic.List<long>>();
        /// <summary>某人可申请状态变化。</summary>
        public readonly LuaEvent<long, bool> onCanAddChange = new LuaEvent<long, bool>();

        public MgrFriendAdds(ChatContext ctx) { mCtx = ctx; }

        public void OnSessionUp() { }
        public void OnSessionDown() { }

        /// <summary>按列表顺序生成玩家信息数组（信息缺失给 null）。</summary>
        public System.Collections.Generic.List<PlayerBasicInfo> GetLuaArr() {
            var luaInfos = new System.Collections.Generic.List<PlayerBasicInfo>();
            // Ids without stored info produce null entries, so the result has one entry per listed
            // id.
            foreach (var id in mItemIdList) luaInfos.Add(mCtx.Players.GetInfo(id));
            return luaInfos;
        }

        public void ClearItems() { mItemIdList.Clear(); mItemIdMap.Clear(); }

        public void AddItem(long userId) {
            // Duplicates are ignored, and the id keeps its first position.
            if (IsInItem(userId)) return;
            mItemIdList.Add(userId);
            mItemIdMap.Add(userId);
        }

        public bool IsInItem(long userId) { return mItemIdMap.Contains(userId); }

        /// <summary>该目标是否可向其发出好友请求。</summary>
        public (bool canCreate, bool isFriend, bool isSelf) IsCanAdd(long userId) {
            bool isFriend = mCtx.Friends.GetMgrFriends().IsFriend(userId);
            PlayerBasicInfo info = mCtx.Players.GetInfo(userId);
            // A player with no stored info counts as addable.
            bool isCanAdd = info == null || info.friend.canAdd;
            bool isSelf = mCtx.Host.SelfUserId == userId;
            return (!isFriend && isCanAdd && !isSelf, isFriend, isSelf);
        }

        /// <summary>设玩家 canAdd 并广播。</summary>
        public void SetCanAdd(long userId, bool isCanAdd) {
            bool created;
            (mCtx.Players.GetInfo(userId) ?? mCtx.Players.GetOrCreateInfo(userId, out created)).friend.canAdd = isCanAdd;
            // Fires even when the value did not change.
            onCanAddChange.Invoke(userId, isCanAdd);
        }
    }
}
