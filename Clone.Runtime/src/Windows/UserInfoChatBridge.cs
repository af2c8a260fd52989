using System;
using Clone.Core.App;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;

namespace Clone.Runtime.Windows
{
    /// <summary>An engine&lt;-&gt;container calling-convention shim, not a script port. The
    /// user-info sheet reaches the chat subsystem (friends, block list, private
    /// chat, player cache) through these calls. With the chat engine not
    /// started every entry point falls back to a tip or does nothing.</summary>
    public static class UserInfoChatBridge
    {
        /// <summary>
        /// Each call reads the current context again, so a chat engine started later is picked up.
        /// </summary>
        static ChatContext Ctx => ChatContext.Current;

        /// <summary>IsUserFriend ⇒ the friend manager's relation query.</summary>
        public static bool IsFriend(long userId) =>
            Ctx != null && Ctx.Friends.GetMgrFriends().IsFriend(userId);

        /// <summary>IsBanUser ⇒ the block list.</summary>
        public static bool IsBanPlayer(long userId) =>
            Ctx != null && Ctx.Friends.GetMgrBans().IsBanPlayer(userId);

        /// <summary>PlayerBlockAccountOp ⇒ add to the block list. No-chat
        /// fallback is a tip.</summary>
        public static void AddBan(long userId)
        {
            if (Ctx == null) { Toast.Show("chat data not started: ban not stored"); return; }
            Ctx.Friends.GetMgrBans().AddBan(userId);
        }

        /// <summary>DeleteFriendOp ⇒ SendFriendOp with the remove-friend operation.</summary>
        public static void DeleteFriend(long userId)
        {
            if (Ctx == null) { Toast.Show("chat data not started: delete not sent"); return; }
            // Only the remove request is sent here; the friend list changes once the chat
            // subsystem handles it.
            FriendMsgLayer.SendFriendOp(Ctx, Chat_EFriendOperationMsgType.Delete, userId);
        }

        /// <summary>SayHello ⇒ open the 1:1 conversation. False when chat is
        /// not started.</summary>
        public static bool StartPrivateChat(long userId)
        {
            if (Ctx == null) { Toast.Show("chat data not started: no private chat"); return false; }
            return Ctx.ChatData.GetPrivateData().StartPrivateChat(userId);
        }

        /// <summary>The friend manager's friend change event.</summary>
        public static void AddFriendChanged(Action<long, bool> cb)
        { Ctx?.Friends.GetMgrFriends().onFriendChanged.AddLuaCB(cb); }

        public static void RemoveFriendChanged(Action<long, bool> cb)
        { Ctx?.Friends.GetMgrFriends().onFriendChanged.RemoveLuaCB(cb); }

        /// <summary>RecvPlayerCache ⇒ fold a player card node into the player
        /// cache (DataCenterPlayerBasicInfo.UpdateInfo4CardData).</summary>
        public static void FeedCard(Newtonsoft.Json.Linq.JObject c)
        {
            var ctx = Ctx;
            if (ctx == null || c == null) return;
            var players = ctx.Players;
            // A missing userId becomes 0; headFrameId and most other fields stay null when absent.
            var info = new DataCenterPlayerBasicInfo.PlayerCardData
            {
                userId = (long?)c["userId"] ?? 0,
                headFrameId = (int?)c["headFrameId"],
            };
            // a JSON null iconUrl stays null; any other value is taken as text
            info.iconUrl = c["iconUrl"]?.Type == Newtonsoft.Json.Linq.JTokenType.Null ? null : c["iconUrl"]?.ToString();
            info.userName = (string)c["userName"];
            info.sexType = (int?)c["sexType"];
            info.JQ = (long?)c["JQ"];
            info.partnerFlag = (int?)c["partnerFlag"];
            // The wire key is "partner", not "partnerValue"; a missing value becomes 0.
            info.partnerValue = (int?)c["partner"] ?? 0;
            info.personalHomePage = (string)c["personalHomePage"];
            info.serviceFlag = (int?)c["serviceFlag"];
            info.realName = (string)c["realName"];
            info.declaration = (string)c["declaration"];
            info.vipExp = (long?)c["vipExp"];
            info.vipLevel = (int?)c["vipLevel"];
            info.privacySwitch = (int?)c["privacySwitch"];
            info.exp = (long?)c["exp"];
            info.matchRankLevel = (int?)c["matchRankLevel"];
            info.playVipExp = (long?)c["playVipExp"];
            info.online = (bool?)c["online"];
            // the applied flag is a bool on the wire (some servers send ints)
            info.applyState = c["applyState"]?.Type == Newtonsoft.Json.Linq.JTokenType.Boolean
                ? (bool)c["applyState"] : ((int?)c["applyState"] ?? 0) != 0;
            players.UpdateInfo4CardData(info);
        }
    }
}
