/*
 * Sends incoming messages to the in-game handlers and counts the ones no handler takes. VIP play
 * results go to the relief handler, account sync results go to the order sync, and everything else
 * is offered to the socket pushes.
 */
using System;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;
using Clone.Core.Slot;

namespace Clone.Core.Net.Olympus
{
    public sealed class GamePlatformRouter
    {
        private readonly GameOrderSync _sync;

        private readonly InGameRelief _relief;

        private readonly GameSocketPushes _pushes;

        public GamePlatformRouter(GameOrderSync sync, InGameRelief relief, GameSocketPushes pushes)
        {
            _sync = sync ?? throw new ArgumentNullException("sync");
            _relief = relief ?? throw new ArgumentNullException("relief");
            _pushes = pushes ?? throw new ArgumentNullException("pushes");
        }

        public event Action<int> OpenWindow;

        public int Unrouted { get; private set; }

        /// <summary>
        /// A null command returns false without counting toward Unrouted.
        /// </summary>
        public bool Route(ICmd cmd)
        {
            return cmd != null && Route(cmd.Msg);
        }

        /// <summary>
        /// The two reply types are checked before the pushes. OpenWindow fires only when the relief
        /// handler returns a nonzero value and someone has subscribed. The message counts as routed
        /// either way.
        /// </summary>
        public bool Route(NetMsg msg)
        {
            if (msg is SyncPlayVipResDef vip)
            {
                var opened = _relief.OnSyncPlayVipRes(vip);
                var open = OpenWindow;
                if (opened != 0 && open != null)
                {
                    open(opened);
                }

                return true;
            }

            if (msg is SynAccountResDef order)
            {
                _sync.OnSynAccountRes(order);
                return true;
            }

            if (_pushes.Route(msg))
            {
                return true;
            }

            Unrouted++;
            return false;
        }
    }
}
