/*
 * Buffers deep-link requests in arrival order and drains them when the lobby check passes.
 * SaveQuery appends and drains at once if the isLobby callback returns true; otherwise entries
 * wait until Do is called. Draining passes the data of type 3 entries to the join callback and
 * counts every other entry in Dropped.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.App.Lobby {
    public sealed class DeepLinkQuery {
        public int deepLinkType;
        public object data;
    }

    /// <summary>
    ///     深链请求队列：在大厅时逐条处理。
    /// </summary>
    public sealed class DeepLinkQueue {
        readonly Func<bool> mIsLobby;

        readonly Action<object> mJoinRtcRoom;

        readonly LinkedList<DeepLinkQuery> mQueryLinked = new LinkedList<DeepLinkQuery>();

        public DeepLinkQueue(Func<bool> isLobby, Action<object> joinRtcRoom) {
            mIsLobby = isLobby;
            mJoinRtcRoom = joinRtcRoom;
        }

        public int Count => mQueryLinked.Count;

        /// <summary>
        ///     类型不为 3、未执行而丢弃的深链条数。
        /// </summary>
        public int Dropped {
            get;
            private set;
        }

        public void SaveQuery(DeepLinkQuery q) {
            mQueryLinked.AddLast(q);
            if (mIsLobby.Invoke()) {
                Do();
            }
        }

        /// <summary>
        /// Empties the whole queue in FIFO order without checking the lobby state itself. On an
        /// empty queue it returns before reading First.
        /// </summary>
        public void Do() {
            if (mQueryLinked.Count == 0) return;
            do {
                DeepLinkQuery query = mQueryLinked.First.Value;
                mQueryLinked.RemoveFirst();
                if (query.deepLinkType == 3) {
                    mJoinRtcRoom?.Invoke(query.data);
                } else {
                    Dropped++;
                }
            } while (mQueryLinked.First != null);
        }
    }
}
