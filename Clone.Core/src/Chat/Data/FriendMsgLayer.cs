/*
 * Builds and sends the friend, gift and chat-forbid commands over the context's socket, and turns
 * server response codes and local checks into user tips. Each sender takes a ChatContext, and the
 * overloads without one forward to ChatContext.Current. SendFriendOp runs the chat-open test and
 * then HandleSendOp's local checks before building the bind command, so a blocked request never
 * reaches the socket. HandleRespondCode and HandleSendOp both return true when no tip was
 * produced, and they show any tip through the friends data center.
 */
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Data {
    /// <summary>好友/礼物/操作消息构造 + 错误码处理（C# 版）。</summary>
    public static class FriendMsgLayer {
        /// <summary>
        /// Context used by every overload that takes no ChatContext.
        /// </summary>
        private static ChatContext Cur { get { return ChatContext.Current; } }

        /// <summary>
        /// Returns what SendChatMsg reports. Most senders here discard it, and only
        /// SendForbiddenFriendChat passes it on.
        /// </summary>
        public static bool SendMsg(ChatContext ctx, ChatMessage msg) { return ctx.Socket.SendChatMsg(msg); }

        public static void SendPullAllFriend(ChatContext ctx, int page) {
            SendMsg(ctx, new Chat_CS_PullAllFriend_Cmd { page = page });
        }

        public static void SendPullAllPresent(ChatContext ctx, int page) {
            SendMsg(ctx, new Chat_CS_PullFriendGift_Cmd { page = page });
        }

        /// <summary>赠送礼物给该好友（Chat_CS_GiveFriendGift_Cmd，操作类型 Give）。</summary>
        public static void SendGivePresent(ChatContext ctx, long friendUserId) {
            SendMsg(ctx, new Chat_CS_GiveFriendGift_Cmd { friend_user_id = (int)friendUserId, operationMsgType = Chat_EGiftOperationMsgType.Give });
        }
        public static void SendGivePresent(long friendUserId) { SendGivePresent(Cur, friendUserId); }

        public static void SendPullRequests(ChatContext ctx, int page) {
            SendMsg(ctx, new Chat_CS_PullFriendApply_Cmd { page = page });
        }

        public static void SendClaimSinglePresent(ChatContext ctx, long id) {
            SendMsg(ctx, new Chat_CS_ClaimSingleGift_Cmd { friend_user_id = (int)id });
        }
        public static void SendClaimSinglePresent(long id) { SendClaimSinglePresent(Cur, id); }

        public static void SendClaimAllPresents(ChatContext ctx) {
            SendMsg(ctx, new Chat_CS_ClaimAllGift_Cmd());
        }
        public static void SendClaimAllPresents() { SendClaimAllPresents(Cur); }

        /// <summary>好友请求/申请操作 + 本地门控。</summary>
        public static void SendFriendOp(ChatContext ctx, Chat_EFriendOperationMsgType opType,
                                        long receiverId, string addContent = null) {
            // Checked first, so the limit and self/friend tips from the local checks only appear
            // once chat is open.
            if (!ctx.Socket.TestOpenChat(true)) return;                    // 未初始化提示
            // HandleSendOp shows its own tip when it blocks, so nothing more is needed here.
            if (!HandleSendOp(ctx, opType, receiverId)) return;            // 本地门控
            var msgt = new Chat_CS_FriendBindInfo_Cmd();
            msgt.data.friend_operation_msg_type = opType;
            msgt.data.receiver_user_id = (int)receiverId;
            // A null addContent keeps whatever default the new command already carries.
            msgt.data.add_content = addContent ?? msgt.data.add_content;
            SendMsg(ctx, msgt);
        }
        public static void SendFriendOp(Chat_EFriendOperationMsgType opType, long receiverId, string addContent = null) {
            SendFriendOp(Cur, opType, receiverId, addContent);
        }

        /// <summary>禁止/解除与好友聊天。</summary>
        public static bool SendForbiddenFriendChat(ChatContext ctx, long id, bool forbidden) {
            // Forbidding sends all bits set (-1 as an int) in friend_state. Lifting the forbid
            // sends 0.
            return SendMsg(ctx, new Chat_CS_ForbiddenFriendChat_Cmd {
                friend_user_id = (int)id, friend_state = forbidden ? unchecked((int)0xFFFFFFFF) : 0 });
        }
        public static bool SendForbiddenFriendChat(long id, bool forbidden) {
            return SendForbiddenFriendChat(Cur, id, forbidden);
        }

        /// <summary>VIP 窗口名。</summary>
        public const string VipWindowName = "UIPlayVipWindow";

        /// <summary>弹提示，确认后打开指定窗口。</summary>
        private static void AlertAndJumpToWindow(ChatContext ctx, string str, string window) {
            // The window opens only from the alert's confirm callback, not when the alert is
            // shown.
            ctx.Host.ShowAlert(str, delegate { ctx.Host.ShowWindow(window); });
        }

        /// <summary>服务器错误码 → 提示；true ⇒ 无错误。</summary>
        public static bool HandleRespondCode(ChatContext ctx, Chat_EResponseCode msgCode, int msgParam = 0, string extra = null) {
            IChatHost App = ctx.Host;
            string str = "";
            // Codes not listed here leave str empty and so count as no error. So do the cases that
            // act directly without setting str.
            switch (msgCode) {
                case Chat_EResponseCode.Invalid:
                // Invalid and SystemError share one branch, and the logged text names which of the
                // two it was.
                case Chat_EResponseCode.SystemError:        App.LogError(msgCode == Chat_EResponseCode.Invalid ? "Invalid" : "SystemError"); str = App.Translate("系统异常，请稍后再试"); break;
                case Chat_EResponseCode.ContainIllegalContent: str = App.Translate("此消息含有敏感字段，发送失败"); break;
                case Chat_EResponseCode.AuthPlayerFailed:   str = App.Translate("聊天系统登录失败"); break;
                case Chat_EResponseCode.PlayerNotExists:    str = App.Translate("聊天用户数据异常"); break;
                case Chat_EResponseCode.WorldChatChannelInCD:
                case Chat_EResponseCode.PrivateChatChannelInCD: str = App.Translate("您发送消息过于频繁"); break;
                case Chat_EResponseCode.CacheDataBaseFailed: App.LogError("CacheDataBaseFailed"); str = App.Translate("系统异常，请稍后再试"); break;
                case Chat_EResponseCode.ChatBeLocked:
                case Chat_EResponseCode.AutoLockChatService: str = App.Translate("聊天被锁定"); break;
                case Chat_EResponseCode.WordFilterUnAvailable: App.LogError("WordFilterUnAvailable"); str = App.Translate("系统异常，请稍后再试"); break;
                case Chat_EResponseCode.PrivateChatNoReceiver: str = App.Translate("私信发送失败"); break;
                case Chat_EResponseCode.CanNotChatToSelf:   App.LogError("CanNotChatToSelf"); str = App.Translate("私信发送失败"); break;
                case Chat_EResponseCode.WordVIPLevelTooLower: {
                    // Only the part of extra before the first underscore is shown as the required
                    // VIP level. For example "5_x" gives "5", and a null extra gives an empty
                    // level.
                    string need = (extra ?? "").Split('_')[0];
                    AlertAndJumpToWindow(ctx, App.FormatTranslate("VIP{1}以上玩家才可发言", need), VipWindowName);
                    break;
                }
                // The four history cases forward to ChatData, with true for the Notice codes and
                // false for the EndOf codes. They return true because str stays empty.
                case Chat_EResponseCode.EndOfPrivateChatHistory: ctx.ChatData.OnPushHistoryEnd(false, Chat_EChatChannel.Private, msgParam); break;
                case Chat_EResponseCode.NoticePrivateChatHistoryEnd: ctx.ChatData.OnPushHistoryEnd(true, Chat_EChatChannel.Private, msgParam); break;
                case Chat_EResponseCode.EndOfWorldChatHistory: ctx.ChatData.OnPushHistoryEnd(false, Chat_EChatChannel.World, msgParam); break;
                case Chat_EResponseCode.NoticeWorldChatHistoryEnd: ctx.ChatData.OnPushHistoryEnd(true, Chat_EChatChannel.World, msgParam); break;
                case Chat_EResponseCode.PrivateVIPLevelTooLower:
                    // Shows a VIP alert that jumps to the VIP window on confirm. str stays empty,
                    // so the method still returns true.
                    AlertAndJumpToWindow(ctx, App.FormatTranslate("VIP等级小于{1}无法发送消息", msgParam), VipWindowName);
                    break;
                case Chat_EResponseCode.NoReceiver: App.LogError("NoReceiver"); str = App.Translate("系统异常，请稍后再试"); break;
                case Chat_EResponseCode.MyFriendNumLimit: str = App.Translate("您的好友数量已达上限"); break;
                case Chat_EResponseCode.ThirdFriendNumLimit: str = App.Translate("对方好友列表已满"); break;
                case Chat_EResponseCode.FriendInBlack: App.LogError("FriendInBlack"); str = App.Translate("系统异常，请稍后再试"); break;
                case Chat_EResponseCode.IsFriendNow: str = App.Translate("对方已经是您的好友了"); break;
                case Chat_EResponseCode.IsNotFriend: str = App.Translate("对方不是您的好友"); break;
                case Chat_EResponseCode.ApplyLockTime: str = App.Translate("好友申请已发送"); break;
                case Chat_EResponseCode.ApplyNotExists: str = App.Translate("这个好友申请不存在"); break;
                case Chat_EResponseCode.TodayHasGiveGift: str = App.Translate("今天已经给该好友送过好友礼物了，请明天再来"); break;
                case Chat_EResponseCode.TodayGiveGiftMaxNumLimit: str = App.Translate("您今日赠送次数已达上限"); break;
                case Chat_EResponseCode.TodayClaimGiftLimit: str = App.Translate("好友礼物今日领取次数已达上限，请明天再来领"); break;
                case Chat_EResponseCode.GiftNotExist: App.LogError("GiftNotExist"); str = App.Translate("系统异常，请稍后再试"); break;
                case Chat_EResponseCode.GiftUserJQLimit: str = App.Translate("您当前持有的金币过多，无法领取好友礼物"); break;
                case Chat_EResponseCode.FriendApplyIsFull: str = App.Translate("对方申请列表已满"); break;
                case Chat_EResponseCode.WordLevelTooLower:
                // Both level codes show msgParam as the required level.
                case Chat_EResponseCode.PrivateLevelTooLower: str = App.FormatTranslate("当前等级小于{1}，无法发送消息！", msgParam); break;
                case Chat_EResponseCode.JQNotEnough:
                case Chat_EResponseCode.DiamondNotEnough: str = App.Translate("发送失败，货币不足"); break;
                case Chat_EResponseCode.RedpackNumTooLess: str = App.Translate("礼物数量过少"); break;
                case Chat_EResponseCode.RedpackNumTooMore: str = App.Translate("礼物数量过多"); break;
                case Chat_EResponseCode.RedpackSingleGoldTooLess: str = App.Translate("单个礼物金额过少"); break;
                case Chat_EResponseCode.RedpackSingleGoldTooMore: str = App.Translate("单个礼物金额过多"); break;
                case Chat_EResponseCode.WorldPlayVipLevelTooLower: str = App.FormatTranslate("VIP等级小于{1}无法发送消息", msgParam); break;
            }
            // ok is true exactly when no case set a tip.
            bool ok = str == "";
            if (!ok) ctx.Friends.ShowTransTips(str, true);
            return ok;
        }

        /// <summary>发好友/操作消息本地门控。</summary>
        public static bool HandleSendOp(ChatContext ctx, Chat_EFriendOperationMsgType opType, long userId) {
            string str = "";
            DataCenterFriend msgMgr = ctx.Friends;
            if (opType == Chat_EFriendOperationMsgType.Agree) {
                // With no VIP config the limit falls back to 0, so every Agree is blocked until
                // the config arrives.
                DataFriendVipConfig vc = msgMgr.GetConfig().GetVipConfig();
                int maxFriendNum = vc != null ? vc.maxFriendNum : 0;
                // Example: a limit of 50 with 50 current friends blocks the agree, while 49
                // friends lets it through.
                if (msgMgr.GetMgrFriends().GetFriendCount() >= maxFriendNum) str = "您的好友数量已达上限";
            } else if (opType == Chat_EFriendOperationMsgType.Apply) {
                var add = msgMgr.GetMgrAdds().IsCanAdd(userId);
                // The checks run in order: self, then already a friend, then canCreate, and only
                // the first matching reason is shown. canCreate being false with neither flag set
                // means the player's stored canAdd is off.
                if (add.isSelf) str = "您无法添加自己为好友";
                else if (add.isFriend) str = "对方已经是您的好友了";
                else if (!add.canCreate) str = "好友申请已发送";
            }
            // Operation types other than Agree and Apply pass without any check.
            bool ok = string.IsNullOrEmpty(str);
            if (!ok) msgMgr.ShowTransTips(str, false);
            return ok;
        }
    }
}
