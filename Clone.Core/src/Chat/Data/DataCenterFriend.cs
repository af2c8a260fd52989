using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data
{
    /// <summary>
    /// The friends hub: owns the friend managers and the friend config, passes session changes on
    /// to them, and routes the friend messages that touch more than one of them.
    /// </summary>
    public sealed class DataCenterFriend
    {
        private readonly ChatContext mCtx;
        private readonly DataFriendConfig mConfig;
        private readonly MgrFriends mFriends;
        private readonly MgrFriendBans mBans;
        private readonly MgrFriendRequests mRequests;
        private readonly MgrFriendAdds mAdds;
        private readonly MgrFriendPresents mPresents;
        private readonly MgrFriendInvite mInvite;

        /// <summary>What the friend window is opened for (EFriendWindowUseType) and, to share, what.</summary>
        public int useType = EFriendWindowUseType.Normal;
        public ChatTxtPicShareParams chatShareParam;

        public DataCenterFriend(ChatContext ctx)
        {
            mCtx = ctx;
            mConfig = new DataFriendConfig(ctx);
            mFriends = new MgrFriends(ctx);
            mBans = new MgrFriendBans(ctx);
            mRequests = new MgrFriendRequests(ctx);
            mAdds = new MgrFriendAdds(ctx);
            mPresents = new MgrFriendPresents(ctx);
            mInvite = new MgrFriendInvite(ctx);
        }

        public DataFriendConfig GetConfig() { return mConfig; }
        public MgrFriends GetMgrFriends() { return mFriends; }
        public MgrFriendBans GetMgrBans() { return mBans; }
        public MgrFriendRequests GetMgrRequests() { return mRequests; }
        public MgrFriendAdds GetMgrAdds() { return mAdds; }
        public MgrFriendPresents GetMgrPresents() { return mPresents; }
        public MgrFriendInvite GetMgrInvite() { return mInvite; }

        public void ShowMainWindow(int useType = EFriendWindowUseType.Normal, ChatTxtPicShareParams param = null)
        {
            this.useType = useType;
            chatShareParam = param;
            mCtx.Host.ShowWindow("UIFriendWindow");
        }

        public void OnSessionUp()
        {
            mFriends.OnSessionUp();
            mRequests.OnSessionUp();
            mAdds.OnSessionUp();
            mPresents.OnSessionUp();
        }

        public void OnSessionDown()
        {
            mFriends.OnSessionDown();
            mRequests.OnSessionDown();
            mAdds.OnSessionDown();
            mPresents.OnSessionDown();
            mConfig.OnSessionDown();
        }

        /// <summary>
        /// The base info after login: the friend ids, the waiting requests and gifts for the red
        /// dots, and the day's claimed count for the config.
        /// </summary>
        public void OnGetFriendIds(Chat_SC_BasePlayerInfo_Msg msg)
        {
            foreach (var info in msg.friend_data.data_array)
            {
                if (info == null) continue;
                mCtx.Players.UpdateInfo4Friend(info, null, info.gift_state);
                if (mFriends.SetIsFriend(info.user_id, true))
                {
                    mFriends.onFriendChanged.Invoke(info.user_id, true);
                }
            }
            mRequests.requestNum = msg.history_apply;
            mRequests.RefreshRedDotState();
            mPresents.presentNum = msg.history_gift;
            mPresents.RefreshRedDotState();
            mConfig.SetBaseSocketConf(msg);
        }

        /// <summary>Another player's friend operation on us: an application, an acceptance or a removal.</summary>
        public void OnOpMsg(Chat_SC_FriendBindInfo_Msg msg)
        {
            var data = msg.data;
            var other = data.speaker.user_id == mCtx.Host.SelfUserId ? data.receiver : data.speaker;
            switch (data.friend_operation_msg_type)
            {
                case Chat_EFriendOperationMsgType.Apply:
                    mCtx.Players.UpdateInfo4Friend(other, msg.friend_cmd.add_content);
                    mRequests.AddItem(other.user_id);
                    break;
                case Chat_EFriendOperationMsgType.Agree:
                    mCtx.Players.UpdateInfo4Friend(other);
                    mFriends.AddItem(other.user_id);
                    break;
                case Chat_EFriendOperationMsgType.Delete:
                    mFriends.RemoveItem(other.user_id);
                    mAdds.SetCanAdd(other.user_id, true);
                    break;
            }
        }

        /// <summary>The server's answer to our own friend operation; an error code only shows its tip.</summary>
        public void OnOpRst(Chat_SC_FriendBindInfo_Rst msg)
        {
            if (!FriendMsgLayer.HandleRespondCode(mCtx, msg.code, msg.param)) return;
            long userId = msg.data.receiver_user_id;
            switch (msg.data.friend_operation_msg_type)
            {
                case Chat_EFriendOperationMsgType.Apply:
                    mAdds.SetCanAdd(userId, false);
                    ShowTransTips("好友申请已发送", false);
                    break;
                case Chat_EFriendOperationMsgType.Agree:
                    mRequests.RemoveItem(userId);
                    mFriends.AddItem(userId);
                    break;
                case Chat_EFriendOperationMsgType.Refuse:
                    mRequests.RemoveItem(userId);
                    break;
                case Chat_EFriendOperationMsgType.Delete:
                    mFriends.RemoveItem(userId);
                    mAdds.SetCanAdd(userId, true);
                    break;
            }
        }

        /// <summary>Shows a tip; text not yet translated goes through the host's Translate.</summary>
        public void ShowTransTips(string str, bool isTranslated)
        {
            mCtx.Host.ShowTips(isTranslated ? str : mCtx.Host.Translate(str));
        }

        /// <summary>As ShowTransTips, filling {1}, {2}… with the args.</summary>
        public void ShowFmtTransTips(string fmt, bool isTranslated, params object[] args)
        {
            if (!isTranslated)
            {
                mCtx.Host.ShowTips(mCtx.Host.FormatTranslate(fmt, args));
                return;
            }
            for (int i = 0; i < args.Length; i++) fmt = fmt.Replace("{" + (i + 1) + "}", System.Convert.ToString(args[i]));
            mCtx.Host.ShowTips(fmt);
        }
    }
}
