/*
 * Manages the local block list. mBanIdList gives order and membership, and mBanInfoMap keeps each
 * player's display details. Both are loaded from and saved back through the host's
 * LoadBans/SaveBans. Every local add or remove rewrites the whole list with Dump and then raises
 * onItem with the affected index. AddBan and RemoveBan also send the forbid-chat command. For
 * current friends they only send that command and leave the local list unchanged here, while for
 * other players they change the local list first.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data {
    /// <summary>本地持久化的黑名单玩家基础信息。</summary>
    public sealed class LocalBanPlayerStruct {
        public long userId;
        public string nickName;
        public string avatarUrl;
        public int? avatarFrameId;
        public int? gender;
    }

    /// <summary>黑名单（C# 版）。本地持久化走
    /// host.LoadBans/SaveBans（host 侧实现持久化）。</summary>
    public sealed class MgrFriendBans {
        /// <summary>
        /// Loaded in the constructor, so the public members read it without a null check.
        /// </summary>
        private System.Collections.Generic.List<long> mBanIdList;                     // null ⇒ 未加载
        private System.Collections.Generic.Dictionary<long, LocalBanPlayerStruct> mBanInfoMap;

        private readonly ChatContext mCtx;

        /// <summary>(index, info, isAdd)。</summary>
        public readonly LuaEvent<int, LocalBanPlayerStruct, bool> onItem = new LuaEvent<int, LocalBanPlayerStruct, bool>();

        public MgrFriendBans(ChatContext ctx) {
            mCtx = ctx;
            Load();
        }

        /// <summary>丢弃内存缓存、重读。</summary>
        public void ReloadPersistent() {
            // Clearing the list is what lets Load run again, and Load then replaces both
            // collections.
            mBanIdList = null;
            Load();
        }

        private void Load() {
            if (mBanIdList != null) return;
            mBanIdList = new System.Collections.Generic.List<long>();
            mBanInfoMap = new System.Collections.Generic.Dictionary<long, LocalBanPlayerStruct>();
            // A null result from the host is treated as an empty list.
            var list = mCtx.Host.LoadBans() ?? new System.Collections.Generic.List<LocalBanPlayerStruct>();
            foreach (var info in list) {
                if (info == null) continue;
                mBanIdList.Add(info.userId);
                // Null entries are skipped. A repeated userId is listed twice, while the map keeps
                // the later entry.
                mBanInfoMap[info.userId] = info;
            }
        }

        private void Dump() {
            if (mBanIdList == null) return;
            var list = new System.Collections.Generic.List<LocalBanPlayerStruct>();
            // Saved in list order, and an id without info is written as null.
            foreach (var id in mBanIdList) { LocalBanPlayerStruct x; list.Add(mBanInfoMap.TryGetValue(id, out x) ? x : null); }
            mCtx.Host.SaveBans(list);
        }

        public bool IsBanPlayer(long userId) { return mBanIdList.Contains(userId); }

        /// <summary>按顺序遍历黑名单（info 缺失给 null）。</summary>
        public void ForEachBan(System.Action<LocalBanPlayerStruct> func) {
            // Iterates a copy, so func may add or remove bans.
            foreach (var id in mBanIdList.ToArray()) { LocalBanPlayerStruct x; func(mBanInfoMap.TryGetValue(id, out x) ? x : null); }
        }
        public int Count { get { return mBanIdList.Count; } }

        public void AddBan(long userId) {
            // DirectAddBan repeats this check on the non-friend path. The result is the same,
            // since nothing changes between the two calls.
            if (!AddChecker(userId)) return;
            if (mCtx.Friends.GetMgrFriends().IsFriend(userId)) {
                FriendMsgLayer.SendForbiddenFriendChat(mCtx, userId, true);
            } else {
                DirectAddBan(userId); FriendMsgLayer.SendForbiddenFriendChat(mCtx, userId, true);
            }
        }

        public void DirectAddBan(long userId) {
            if (!AddChecker(userId)) return;
            PlayerBasicInfo info = mCtx.Players.GetInfo(userId);
            // Without stored info only the id is filled, and the other fields stay null.
            var mo = new LocalBanPlayerStruct {
                avatarFrameId = info?.avatarFrameId,
                avatarUrl     = info?.avatarUrl,
                gender        = info?.gender,
                nickName      = info?.nickName,
                userId        = info?.userId ?? userId };
            // The new ban goes at the end, so its index is the old count: with 3 bans the event
            // reports index 3.
            int curCount     = mBanIdList.Count;
            mBanInfoMap[userId]   = mo;
            mBanIdList.Add(userId);
            Dump();
            mCtx.Friends.ShowTransTips("已成功屏蔽", false);
            onItem.Invoke(curCount, mo, true);
        }

        public void RemoveBan(long userId) {
            if (mBanIdList.IndexOf(userId) == -1) return;
            if (mCtx.Friends.GetMgrFriends().IsFriend(userId)) {
                FriendMsgLayer.SendForbiddenFriendChat(mCtx, userId, false);
            } else {
                DirectRemoveBan(userId); FriendMsgLayer.SendForbiddenFriendChat(mCtx, userId, false);
            }
        }

        public void DirectRemoveBan(long userId) {
            int idx = mBanIdList.IndexOf(userId);
            if (idx == -1) return;
            mBanIdList.RemoveAt(idx);
            LocalBanPlayerStruct removed;
            // The info is read but left in mBanInfoMap, so the event can still pass it.
            mBanInfoMap.TryGetValue(userId, out removed);
            Dump();
            // idx is the removed entry's position from before later entries shifted down.
            onItem.Invoke(idx, removed, false);
        }

        private bool AddChecker(long userId) {
            // Adding a player who is already banned shows the success tip and stops, rather than
            // showing an error.
            if (IsBanPlayer(userId)) { mCtx.Friends.ShowTransTips("已成功屏蔽", false); return false; }
            // The cap comes from DataFriendConfig.maxBansNum, which is 200 unless changed.
            if (mBanIdList.Count >= mCtx.Friends.GetConfig().maxBansNum) { mCtx.Friends.ShowTransTips("屏蔽人数已达上限", false); return false; }
            return true;
        }
    }
}
