/*
 * Routes one pending friend offline message. SetInfo stores it; if it is valid for the current
 * player and is a game share, its chat content goes to the join callback and the message is
 * cleared. Any other valid message stays stored until Do opens a private chat with the friend. A
 * message is valid when it is non-null, has no error flag and its selfId matches the selfId
 * callback.
 */
using System;

namespace Clone.Core.App.Lobby {
    public sealed class FriendOfflineMsg {
        public bool error;

        public long selfId;

        public long friendId;

        public int chatMsgType;

        public string chatContent;
    }

    /// <summary>
    ///     好友离线消息的分流：分享游戏类直接加入，其余打开私聊。副作用由委托传入。
    /// </summary>
    public sealed class OfflineMsgRule {
        /// <summary>无效</summary>
        public const int ChatMsgTypeInvalid = 0;

        /// <summary>分享游戏</summary>
        public const int ChatMsgTypeGameShare = 4;

        FriendOfflineMsg mInfo;

        readonly Func<long> mSelfId;

        readonly Func<long, bool> mKnowsPlayer;

        readonly Action<string> mJoinShare;

        readonly Func<long, bool> mStartPrivateChat;

        public OfflineMsgRule(
            Func<long> selfId,
            Func<long, bool> knowsPlayer,
            Action<string> joinShare,
            Func<long, bool> startPrivateChat) {
            mSelfId = selfId;
            mKnowsPlayer = knowsPlayer;
            mJoinShare = joinShare;
            mStartPrivateChat = startPrivateChat;
        }

        public FriendOfflineMsg Info => mInfo;

        public void SetInfo(FriendOfflineMsg info) {
            mInfo = info;
            if (!IsValidInfo()) {
                return;
            }

            DoJoinGame();
        }

        public void ClearInfo() {
            mInfo = null;
        }

        /// <summary>
        /// Returns false without clearing for game-share and invalid-type messages, which Do never
        /// handles. For other types the message is cleared after the chat attempt, whether or not
        /// the chat opened.
        /// </summary>
        public bool Do() {
            if (!IsValidInfo()) {
                return false;
            }

            int type = mInfo.chatMsgType;
            if (type == ChatMsgTypeGameShare || type == ChatMsgTypeInvalid) {
                return false;
            }

            bool opened = DoOpenChat();
            ClearInfo();
            return opened;
        }

        public bool IsValidInfo() => mInfo != null && !mInfo.error && mInfo.selfId == mSelfId();

        bool DoJoinGame() {
            if (mInfo.chatMsgType != ChatMsgTypeGameShare) {
                return false;
            }

            mJoinShare?.Invoke(mInfo.chatContent);
            ClearInfo();
            return true;
        }

        bool DoOpenChat() {
            // A chat is started only with a friend the knowsPlayer callback recognises; otherwise
            // the result is false.
            if (!mKnowsPlayer(mInfo.friendId)) {
                return false;
            }

            return mStartPrivateChat(mInfo.friendId);
        }
    }
}
