/*
 * Holds at most one friend-room link and uses the scene state passed in to decide whether to keep
 * it for later, discard it or join at once. Joining goes through DecodeDeepLinkMsg. That method
 * first drops the link if the server clock has passed its deadTime. It then hands roomId and pwd
 * to the join callback and clears the slot.
 */
using System;

namespace Clone.Core.App.Lobby {
    public sealed class FrdRoomDeepLinkMsg {
        public string roomId;

        public string pwd;

        public double deadTime;
    }

    /// <summary>
    ///     好友房深链：按场景决定暂存、丢弃或立即加入，过期的链接被清除。
    /// </summary>
    public sealed class FrdRoomDeepLink {
        FrdRoomDeepLinkMsg mDeepLinkMsg;

        readonly Func<double> mServerNow;

        readonly Action<string, string> mJoin;

        public FrdRoomDeepLink(Func<double> serverNow, Action<string, string> join) {
            mServerNow = serverNow;
            mJoin = join;
        }

        public FrdRoomDeepLinkMsg Pending => mDeepLinkMsg;

        /// <summary>
        /// When the state is none of login, empty last scene, in game or in lobby, the new message
        /// is ignored and any earlier pending one stays.
        /// </summary>
        public void SaveMsgAndTryJoin(FrdRoomDeepLinkMsg msg, FrdRoomSceneState s) {
            // 登录中或尚无上一场景时先暂存
            if (s.IsInLogin || s.LastSceneEmpty) {
                mDeepLinkMsg = msg;
                return;
            }

            // 游戏内不保留链接
            if (s.IsInGame) {
                ClearDeepLink();
                return;
            }

            // 大厅内立即解析并加入
            if (s.IsInLobby) {
                mDeepLinkMsg = msg;
                DecodeDeepLinkMsg();
            }
        }

        public void DecodeDeepLinkMsg() {
            if (!CheckDeepLinkMsg()) {
                return;
            }

            string roomId = mDeepLinkMsg.roomId;
            string pwd = mDeepLinkMsg.pwd;
            if (roomId != null && pwd != null) {
                mJoin?.Invoke(roomId, pwd);
            }

            // The link is cleared even when roomId or pwd is null, so each link is tried at most
            // once.
            ClearDeepLink();
        }

        public bool CheckDeepLinkMsg() {
            if (mDeepLinkMsg == null) {
                return false;
            }

            if (mServerNow.Invoke() > mDeepLinkMsg.deadTime) {
                ClearDeepLink();
                return false;
            }

            return true;
        }

        public void ClearDeepLink() {
            mDeepLinkMsg = null;
        }

        public void OnEnterGame() => ClearDeepLink();
    }
}
