/*
 * Shows the chat-ban alert when the server reports a chat lock, turning the reason id into text
 * through a reason table fetched over the host's HTTP services. ShowTips uses the cached table
 * when it already holds the id. Otherwise it pulls the table first and shows the alert from the
 * pull callback. Pulled rows are merged into the cached dictionary, so entries from earlier pulls
 * survive a later pull. mPulling is true only while a pull is outstanding.
 */
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data {
    /// <summary>禁言提示（C# 版）。禁言原因配置由 host 的 HTTP 服务拉取（PullForbiddenChatConfig）。</summary>
    public sealed class DataChatLock {
        private readonly ChatContext  mCtx;
        /// <summary>
        /// Null until the first successful pull, and HasReasons reports exactly that.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> mReasonDic;
        private bool mPulling;

        public DataChatLock(ChatContext ctx) { mCtx = ctx; }

        public bool HasReasons { get { return mReasonDic != null; } }
        public System.Collections.Generic.IReadOnlyDictionary<int, string> Reasons { get { return mReasonDic; } }

        public void ShowTips(Chat_SC_ChatForbidden_Msg msg) {
            int reasonId = msg.reason_id, timeSpan = msg.last_lock_time;
            // Only a cached hit skips the pull. An unknown id triggers a fresh pull even when
            // other reasons are already cached.
            if (mReasonDic != null && mReasonDic.ContainsKey(reasonId)) { InternalShowTips(reasonId, timeSpan); return; }
            // If the pull fails, or the host has no HTTP services, this callback never runs and no
            // alert appears.
            PullConfig(delegate { InternalShowTips(reasonId, timeSpan); });
        }

        private void InternalShowTips(int reasonId, int timeSpan) {
            IChatHost h = mCtx.Host;
            string span = FormatTimeSpan(h, timeSpan);
            string reason = "";
            string v;
            // If the pull still lacks the id, or its description is null, the reason stays empty
            // and the alert is still shown.
            if (mReasonDic != null && mReasonDic.TryGetValue(reasonId, out v) && v != null) reason = v;
            h.ShowAlert(h.FormatTranslate("你已被禁言，禁言原因：{1}。禁言时间：{2}", reason, span), null);
        }

        /// <summary>≥1 天显示「N天」，否则 HH:MM:SS。</summary>
        public static string FormatTimeSpan(IChatHost host, double second) {
            // Whole days are rounded up: 90000 seconds is about 1.04 days and shows as 2.
            if (second >= 86400) return host.FormatTranslate("{1}天", (int)System.Math.Ceiling(second / 86400));
            return Clone.Core.App.Redeem.RedeemRules.Second2HHMMSS(second, ":");
        }

        /// <summary>拉取禁言原因配置（reason_id → 描述）并合并到本地。
        /// 需 host 走 HTTP（IChatHostServices）；未 wire 则只记日志。</summary>
        public void PullConfig(System.Action cb = null) {
            var svc = mCtx.Host as IChatHostServices;
            if (svc == null) { mCtx.Host.Log("[chat] not wired: config/getForbiddenChatConfig.do (the host has no HTTP services)"); return; }
            mPulling = true;
            svc.PullForbiddenChatConfig(delegate (bool ok, System.Collections.Generic.Dictionary<int, string> rows) {
                mPulling = false;
                // A failed pull leaves the cache as it was and skips cb.
                if (!ok || rows == null) return;
                if (mReasonDic == null) mReasonDic = new System.Collections.Generic.Dictionary<int, string>();
                foreach (var kv in rows) mReasonDic[kv.Key] = kv.Value;   // merge
                if (cb != null) cb();
            });
        }

        public bool IsPulling { get { return mPulling; } }
    }
}
