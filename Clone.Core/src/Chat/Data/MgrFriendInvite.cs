/*
 * Tracks invite cooldowns per player for two use types. Each use type has its own map from user id
 * to an absolute deadline on the host's RealtimeSinceStartup clock. Callers store a deadline with
 * SetInviteDeadTime. Checks compare it with the current time and drop expired entries along the
 * way.
 */
using System.Collections.Generic;

namespace Clone.Core.Chat.Data {
    /// <summary>邀请冷却（C# 版）。纯本地。</summary>
    public sealed class MgrFriendInvite {
        private readonly ChatContext mCtx;

        public double inviteCd = 20;

        private readonly System.Collections.Generic.Dictionary<long, double> mShareDeadTimeMap = new System.Collections.Generic.Dictionary<long, double>();
        private readonly System.Collections.Generic.Dictionary<long, double> mDeadTimeMap = new System.Collections.Generic.Dictionary<long, double>();

        public MgrFriendInvite(ChatContext ctx) { mCtx = ctx; }

        public void SetInviteCd(double cd) { inviteCd = cd; }

        /// <summary>距可再次邀请的剩余时间。</summary>
        public double GetRestInviteTime(long userId, int useType) {
            // Calling CanInviteAndUpdate first ensures the entry exists and lies in the future
            // when it is read. Example: a deadline of 120 at time 105 gives 15.
            if (CanInviteAndUpdate(userId, useType)) return 0;
            return Map(useType)[userId] - mCtx.Host.RealtimeSinceStartup;
        }

        /// <summary>可否邀请；顺手把过期项清掉。</summary>
        public bool CanInviteAndUpdate(long userId, int useType) {
            var map = Map(useType);
            // Use types other than 2 and 3 have no map and are never on cooldown.
            if (map == null) return true;
            double dt;
            if (!map.TryGetValue(userId, out dt)) return true;
            // A deadline equal to the current time counts as expired.
            if (dt <= mCtx.Host.RealtimeSinceStartup) { SetInviteTimeOver(userId, useType); return true; }
            return false;
        }

        public void SetInviteTimeOver(long userId, int useType) { Map(useType)?.Remove(userId); }
        public void SetInviteDeadTime(long userId, double deadTime, int useType) {
            // Unknown use types are ignored, and a new deadline overwrites the old one.
            var map = Map(useType); if (map != null) map[userId] = deadTime;
        }

        private System.Collections.Generic.Dictionary<long, double> Map(int useType) {
            switch (useType) {
                case 3: return mShareDeadTimeMap;
                case 2: return mDeadTimeMap;
                default: return null;
            }
        }
    }
}
