/*
 * Holds the friend system's configuration and reports readiness once three pieces have arrived
 * from separate server messages. SetServerVipConf supplies the per-VIP-level table.
 * SetBaseSocketConf sets mHasAllIds and the presents manager's claimed count. Each setter and
 * ReqConf call InvokeIfReady, so onConfigResult fires with true every time one of them runs while
 * all three are present, and it can fire more than once. DataFriendVipConfig copies one level's
 * limits out of the wire message.
 */
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data {
    /// <summary>单档好友礼物/上限配置。</summary>
    public sealed class DataFriendVipConfig {
        public readonly int perPresentGoldNum;
        public readonly int maxClaimPresentNum;
        public readonly int maxSendPresentNum;
        public readonly int maxFriendNum;
        public readonly int maxPresentNum;
        public readonly int maxGoldNumToOpenPresent;

        public DataFriendVipConfig(Chat_VipConfig data) {
            // msg 字段 → 配置字段
            perPresentGoldNum      = data.gift_JQ;
            maxClaimPresentNum     = data.day_gift_claim_max;
            maxSendPresentNum      = data.day_gift_give_max;
            maxFriendNum           = data.friend_max;
            maxPresentNum          = data.gift_storage_max;
            maxGoldNumToOpenPresent = data.gift_user_JQ_max;
        }
    }

    /// <summary>好友配置 + 按 VIP 档查表 + 上限（C# 版）。
    /// onConfigResult 只触发成功态（bool 恒 true）。</summary>
    public sealed class DataFriendConfig {
        public System.Collections.Generic.Dictionary<int, DataFriendVipConfig> vipConfigs;
        /// <summary>
        /// Cap on the block list, checked by MgrFriendBans before each add.
        /// </summary>
        public int maxBansNum = 200;
        public int maxPersistentRecentPlayersNum = 50;
        public readonly LuaEvent<bool> onConfigResult = new LuaEvent<bool>();

        private bool mHasAllIds;
        private readonly ChatContext mCtx;

        public DataFriendConfig(ChatContext ctx) { mCtx = ctx; }

        /// <summary>请求配置 —— 配置已齐则触发回调。</summary>
        public void ReqConf() { InvokeIfReady(); }

        public bool HasAllIds() { return mHasAllIds; }

        public bool IsConfReady() {
            var mc = mCtx.Friends.GetMgrPresents();
            // In this code claimedNum is only set by SetBaseSocketConf, so readiness needs both
            // server messages.
            return mc.claimedNum != null && mHasAllIds && vipConfigs != null;
        }

        /// <summary>解析好友 VIP 配置表。</summary>
        public void SetServerVipConf(Chat_SC_VipConfig_Msg msg) {
            // Each message replaces the whole table. If two rows share a vip_level, the later row
            // wins.
            vipConfigs = new System.Collections.Generic.Dictionary<int, DataFriendVipConfig>();
            foreach (Chat_VipConfig vc in msg.data.data_array) vipConfigs[vc.vip_level] = new DataFriendVipConfig(vc);
            mCtx.Host.Log("收到好友Vip基本配置");
            InvokeIfReady();
        }

        /// <summary>按当前玩家 VIP 档取档位；无则回落 0 档。</summary>
        public DataFriendVipConfig GetVipConfig() {
            if (vipConfigs == null) return null;
            DataFriendVipConfig vc;
            if (vipConfigs.TryGetValue(mCtx.Host.VipLevel, out vc)) return vc;
            // Falls back to level 0. If level 0 is also missing, vc stays null and null is
            // returned, which HandleSendOp treats as a friend limit of 0.
            vipConfigs.TryGetValue(0, out vc);
            return vc;
        }

        /// <summary>好友 ID 列表已到（mHasAllIds）+ 已领取礼物数。</summary>
        public void SetBaseSocketConf(Chat_SC_BasePlayerInfo_Msg msg) {
            mHasAllIds = true;
            mCtx.Friends.GetMgrPresents().claimedNum = msg.day_gift_claim;
            mCtx.Host.Log("收到好友额外配置");
            InvokeIfReady();
        }

        /// <summary>
        /// Only the id flag is cleared. After a reconnect, readiness waits for a new base info
        /// message, while the VIP table and claimed count are kept.
        /// </summary>
        public void OnSessionDown() { mHasAllIds = false; }

        private void InvokeIfReady() { if (IsConfReady()) onConfigResult.Invoke(true); }
    }
}
