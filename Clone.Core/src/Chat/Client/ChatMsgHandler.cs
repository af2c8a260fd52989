using System;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;
using Clone.Core.Net.Messages;

namespace Clone.Core.Chat.Client;

// The single sink every dispatched chat wire message lands in. It also remembers an
// authentication failure, so IsAuthorError() can tell the reconnect path not to retry.
public sealed class ChatMsgHandler
{
    // Raised with the content of a server channel notice.
    public static event Action<string> ChannelNotice;

    /// <summary>
    /// Fixed at construction; each handler instance keeps its own auth-error flag.
    /// </summary>
    private readonly ChatContext mCtx;
    private bool mIsAuthorError;

    public ChatMsgHandler(ChatContext ctx) { mCtx = ctx; }

    /// <summary>True once the server rejected the authentication — that means
    /// "do not reconnect".</summary>
    public bool IsAuthorError() { return mIsAuthorError; }

    /// <summary>Routes one received message to its handler; false only for a null message.</summary>
    public bool DispatchMsg(ChatMessage msg)
    {
        if (msg == null) return false;
        // Fires for every non-null message before routing, including pongs and unknown ids.
        mCtx.onDispatched?.Invoke(msg.GetMsgName());
        switch (msg)
        {
            case Chat_SC_HeartBeat_Pong _:                 // protocol-internal; no handler.
                break;
            case Chat_SC_ExchangeSecretKey_Msg _:          // key exchange; logged only.
                NotHandled(msg);
                break;
            case Chat_SC_KickPlayerSession_Cmd kick:       // server told us to drop the session.
                OnSC_KickPlayerSession_Cmd(kick);
                break;
            case Chat_SC_VerifyAuth_Rst verifyRst:         // auth reply.
                OnSC_VerifyAuth_Rst(verifyRst);
                break;
            case Chat_SC_BasePlayerInfo_Msg info:          // our own base player info.
                OnSC_BasePlayerInfo_Msg(info);
                break;
            case Chat_SC_NoticeChat_Msg notice:            // a channel text message.
                mCtx.ChatData.PushChatMsg(notice.data);
                break;
            case Chat_SC_NoticeResponseCode_Msg codeMsg:   // a server response-code notice.
                FriendMsgLayer.HandleRespondCode(mCtx, codeMsg.data, codeMsg.param, codeMsg.extra);
                break;
            case Chat_SC_NoticeChatConfig_Msg configMsg:   // chat config.
                OnSC_NoticeChatConfig_Msg(configMsg);
                break;
            case Chat_SC_NoticeUnReadPrivateChannel_Rst unreadRst: // unread private channels.
                OnSC_NoticeUnReadPrivateChannel_Rst(unreadRst);
                break;
            case Chat_SC_ChatForbidden_Msg forbiddenMsg:   // chat-forbidden notice.
                mCtx.ChatLock.ShowTips(forbiddenMsg);
                break;
            case Chat_SC_PlayerOnline_Msg onlineMsg:       // friend online/offline push.
                mCtx.Friends.GetMgrFriends().OnOnOffline(onlineMsg);
                break;
            case Chat_SC_FriendBindInfo_Rst friendBindRst: // friend bind reply.
                mCtx.Friends.OnOpRst(friendBindRst);
                break;
            case Chat_SC_FriendBindInfo_Msg friendBindMsg: // friend bind info.
                mCtx.Friends.OnOpMsg(friendBindMsg);
                break;
            case Chat_SC_PullFriendApply_Rst pullApplyRst: // pulled friend requests.
                mCtx.Friends.GetMgrRequests().OnPullRequestsRst(pullApplyRst);
                break;
            case Chat_SC_PullAllFriend_Rst pullAllRst:     // pulled full friend list.
                mCtx.Friends.GetMgrFriends().OnPullFriendsRst(pullAllRst);
                break;
            case Chat_SC_PullFriendGift_Rst pullGiftRst:   // pulled friend gifts.
                mCtx.Friends.GetMgrPresents().OnPullPresentsRst(pullGiftRst);
                break;
            case Chat_SC_GiveFriendGift_Rst giveGiftRst:   // reply to our gift send.
                OnSC_GiveFriendGift_Rst(giveGiftRst);
                break;
            case Chat_SC_GiveFriendGift_Msg giveGiftMsg:   // a friend gift arrived.
                mCtx.Friends.GetMgrPresents().OnGetPresent(giveGiftMsg);
                break;
            case Chat_SC_ServerConfig_Msg serverCfgMsg:    // server config push.
                OnSC_ServerConfig_Msg(serverCfgMsg);
                break;
            case Chat_SC_DelFriendGift_Rst _:              // reply to a gift delete; logged only.
                NotHandled(msg);
                break;
            case Chat_SC_ClaimSingleGift_Rst claimSingleRst: // reply to a single gift claim.
                OnSC_ClaimSingleGift_Rst(claimSingleRst);
                break;
            case Chat_SC_ClaimAllGift_Rst claimAllRst:     // reply to an all-gift claim.
                OnSC_ClaimAllGift_Rst(claimAllRst);
                break;
            case Chat_SC_ApplyInfo_Msg applyInfoMsg:       // friend apply info.
                mCtx.Friends.GetMgrRequests().OnApplyInfoMsg(applyInfoMsg);
                break;
            case Chat_SC_ForbiddenFriendChat_Rst forbidChatRst: // chat-forbid/allow reply.
                OnSC_ForbiddenFriendChat_Rst(forbidChatRst);
                break;
            case Chat_SC_FifaRefresh_Notice fifaRefreshCmd: // odds refresh; not handled here.
                NotPorted(msg, "DataCenterWorldCup:RefreshOddsCmd (:251-267)");
                break;
            case Chat_SC_Channel_Notice channelMsg:        // server channel notice.
                ChannelNotice?.Invoke(channelMsg.content);
                break;
            case Chat_SC_VipConfig_Msg vipCfgMsg:          // vip-level config.
                mCtx.Friends.GetConfig().SetServerVipConf(vipCfgMsg);
                break;
            case Chat_SC_FeeEmojiConfig_Msg _:             // fee-emoji config message; logged only.
                NotHandled(msg);
                break;
            case Chat_SC_ReliefGift_Msg _:                 // relief-gift message; logged only.
                NotHandled(msg);
                break;
            case Chat_SC_RedpackHistory_Rst historyRst:    // redpack history reply.
                mCtx.ChatData.redpackMgr.OnPullRedpackHistory(historyRst);
                break;
            case Chat_SC_GainRedpack_Rst _:                // gain-redpack reply; not handled here.
                NotPorted(msg, "DataChatRedpackMgr:OnGainRedpack (:275-277)");
                break;
            case Chat_SC_RedpackRemove_Notice removeNotice: // redpack-removed notice.
                mCtx.ChatData.redpackMgr.OnRemoveRedpack(removeNotice);
                break;
            case Chat_SC_SendGold_Notice _:                // send-gold notice, handed to the host.
                mCtx.Host.OnSendGoldNotice();
                break;
            // An unknown id is only logged and still counts as dispatched, so the method returns
            // true.
            default:                                       // a message no case knows.
                mCtx.Host.LogError("Recv invalid msg id from server: " + msg.msg_id);
                break;
        }
        // Every non-null message returns true, whether it was handled, only logged or unknown.
        return true;
    }

    private void NotHandled(ChatMessage msg) { mCtx.Host.Log("recv msg " + msg.GetMsgName()); }

    /// <summary>Logs a message whose handling is not available in this layer.</summary>
    private void NotPorted(ChatMessage msg, string what) { mCtx.Host.Log("[chat] not ported: " + msg.GetMsgName() + " → " + what); }

    private void OnSC_KickPlayerSession_Cmd(Chat_SC_KickPlayerSession_Cmd msg)
    {
        // The kick code is logged as an int before the session is closed.
        mCtx.Host.LogError("[ChatMsgHandler][onSC_KickPlayerSession_Cmd] " + ((int)msg.data));
        // This closes through the socket manager, which clears CanRetry; a kick is then treated as
        // a deliberate teardown, not a dropped connection.
        mCtx.Socket.CloseChatSession();
    }

    private void OnSC_NoticeUnReadPrivateChannel_Rst(Chat_SC_NoticeUnReadPrivateChannel_Rst msg)
    {
        mCtx.ChatData.GetPrivateData().OnPushUnReadPrivate(msg.data.data_array);
        mCtx.Host.Log("[chat] not ported: PopUpMgr:AddWinToNext(ChatWindow, nil, DoOfflineMsg) (:25)");
    }

    private void OnSC_VerifyAuth_Rst(Chat_SC_VerifyAuth_Rst msg)
    {
        // Any nonzero response code counts as a rejection. Zero leaves the flag as it was.
        if ((int)msg.data.response_code != 0)
        {
            // Remember the rejection so the reconnect path does not retry, then close.
            mIsAuthorError = true;
            // The flag is set before the close, so it is already visible when the session-down
            // path asks whether to reconnect.
            mCtx.Socket.CloseChatSession();
        }
    }

    private void OnSC_NoticeChatConfig_Msg(Chat_SC_NoticeChatConfig_Msg msg)
    {
        // The config is stored before the history pulls and the scene-change command go out.
        mCtx.ChatData.config.SetConfig(msg.data);
        // World history first, then redpack history, then the player's scene change.
        PullWordChatHistory();
        PullRedpackHistory();
        mCtx.ChatData.SendPlayerSceneChangeCmd();
    }

    /// <summary>Session is up: send the verify-auth command, then tell the friends data.</summary>
    public void OnSessionIsUp()
    {
        mCtx.Host.Log("ChatServer -> OnSessionIsUp");
        var verifyCmd = new Chat_CS_VerifyAuth_Cmd
        {
            user_id = (int)mCtx.Host.SelfUserId,
            auth_token = mCtx.Host.Token ?? "",
            verison_no = mCtx.Host.VersionNo
        };
        mCtx.Socket.SendChatMsg(verifyCmd);
        // Friends are told about session-up when the verify command is queued, before any auth
        // reply arrives.
        mCtx.Friends.OnSessionUp();
    }

    /// <summary>Session is down: friends session-down, hide the two windows,
    /// then schedule a chat reconnect.</summary>
    public void OnSessionIsDown()
    {
        mCtx.Host.Log("ChatServer -> OnSessionIsDown");
        // Friends session-down runs first. The chat and friend windows are then hidden, and only
        // then is a reconnect scheduled.
        mCtx.Friends.OnSessionDown();
        mCtx.Host.HideWindow("ChatWindow");
        mCtx.Host.HideWindow("UIFriendWindow");
        // This only schedules a retry. The manager's timer runs it later, and TryReconnect may
        // still refuse it.
        mCtx.Socket.ReconnectChat();
    }

    private void PullUnreadPlayerList()
    {
        var cmd = new Chat_CS_PullUnReadPrivateChannel_Cmd { auth_token = mCtx.Host.Token ?? "", user_id = (int)mCtx.Host.SelfUserId };
        mCtx.Socket.SendChatMsg(cmd);
    }

    private void PullWordChatHistory()
    {
        // Record the in-flight pull before the request is sent.
        mCtx.ChatData.OnPushHistoryEnd(false, Chat_EChatChannel.World, 0L);
        mCtx.ChatData.PullHistoryMsg(Chat_EChatChannel.World, 0L);
    }

    private void PullRedpackHistory() { mCtx.Socket.SendChatMsg(new Chat_CS_PullRedpackHistory_Cmd()); }

    private void OnSC_BasePlayerInfo_Msg(Chat_SC_BasePlayerInfo_Msg msg)
    {
        // Our own base info triggers the unread private-channel pull, then seeds the friend ids,
        // then loads the local private players.
        PullUnreadPlayerList();
        mCtx.Friends.OnGetFriendIds(msg);
        mCtx.ChatData.GetPrivateData().InitLocalPrivatePlayer();
    }

    private void OnSC_GiveFriendGift_Rst(Chat_SC_GiveFriendGift_Rst msg)
    {
        // When the response-code layer returns false, the friends manager never sees the result.
        if (!FriendMsgLayer.HandleRespondCode(mCtx, msg.data, 0, null)) return;
        mCtx.Friends.GetMgrFriends().OnGivePresentRst(msg);
    }

    private void OnSC_ClaimAllGift_Rst(Chat_SC_ClaimAllGift_Rst msg)
    {
        if (!FriendMsgLayer.HandleRespondCode(mCtx, msg.code, 0, null)) return;
        mCtx.Friends.GetMgrPresents().OnClaimAllPresentRst(msg);
    }

    private void OnSC_ClaimSingleGift_Rst(Chat_SC_ClaimSingleGift_Rst msg)
    {
        if (!FriendMsgLayer.HandleRespondCode(mCtx, msg.code, 0, null)) return;
        mCtx.Friends.GetMgrPresents().OnClaimSingleGiftRst(msg);
    }

    private void OnSC_ForbiddenFriendChat_Rst(Chat_SC_ForbiddenFriendChat_Rst msg)
    {
        // friend_state -1 bans a friend not banned yet; any other state lifts the ban.
        if (!FriendMsgLayer.HandleRespondCode(mCtx, msg.code, 0, null)) return;
        MgrFriendBans bans = mCtx.Friends.GetMgrBans();
        // A -1 state for a user who is not a friend is ignored. A ban already present is not added
        // twice.
        if (msg.friend_state == -1)
        {
            if (mCtx.Friends.GetMgrFriends().IsFriend(msg.friend_user_id) && !bans.IsBanPlayer(msg.friend_user_id)) bans.DirectAddBan(msg.friend_user_id);
        }
        else
        {
            // Every state other than -1 removes the ban, even when no ban exists.
            bans.DirectRemoveBan(msg.friend_user_id);
        }
    }

    private void OnSC_ServerConfig_Msg(Chat_SC_ServerConfig_Msg msg)
    {
        // Overwritten on every server-config push.
        mCtx.sellMinLimit = msg.robot.sell_min_limit;
        mCtx.Host.Log("sellMinLimit: " + mCtx.sellMinLimit);
        mCtx.ChatData.redpackMgr.PaseConfig(msg.redpack);
    }
}
