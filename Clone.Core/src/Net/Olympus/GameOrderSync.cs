/*
 * Runs one account sync request for an order at a time and reports the result through a callback.
 * Sync sends the request and stores the callback with a deadline. OnSynAccountRes completes the
 * callback at most once, and so does Tick once the deadline has passed. Abandon drops the callback
 * without calling it. All time comes from the injected clock, so Tick must be called regularly or
 * no timeout ever fires.
 */
using System;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Olympus
{
    public sealed class GameOrderSync
    {
        public const double WaitSeconds = 3.0;

        private readonly Func<NetMsg, bool> _send;

        private readonly Func<bool> _gameOpen;

        private readonly Func<double> _now;

        private Action<bool> _waiting;

        private double _due;

        public GameOrderSync(Func<NetMsg, bool> send, Func<bool> gameOpen, Func<double> now)
        {
            _send = send ?? throw new ArgumentNullException("send");
            _gameOpen = gameOpen ?? throw new ArgumentNullException("gameOpen");
            _now = now ?? throw new ArgumentNullException("now");
        }

        public bool Waiting => _waiting != null;

        public int Sent { get; private set; }

        /// <summary>
        /// When there is nothing to sync (the id is empty or the game is closed), or when the send
        /// fails, the callback gets true at once. A second call while one is still pending gets
        /// false and leaves the pending one alone. With the clock at 10.0, the deadline becomes
        /// 13.0.
        /// </summary>
        public void Sync(string orderId, Action<bool> done)
        {
            if (done == null)
            {
                throw new ArgumentNullException("done");
            }

            if (string.IsNullOrEmpty(orderId) || !_gameOpen())
            {
                done(true);
                return;
            }

            if (_waiting != null)
            {
                done(false);
                return;
            }

            var msg = new SynAccountReqDef { cOrderNum = orderId };
            if (!_send(msg))
            {
                done(true);
                return;
            }

            Sent++;
            _waiting = done;
            _due = _now() + WaitSeconds;
        }

        public void OnSynAccountRes(SynAccountResDef msg)
        {
            if (msg == null)
            {
                throw new ArgumentNullException("msg");
            }

            Finish(msg.cResult == 0);
        }

        public void Tick()
        {
            if (_waiting != null && _now() >= _due)
            {
                Finish(false);
            }
        }

        public void Abandon()
        {
            _waiting = null;
        }

        /// <summary>
        /// Clears the slot before calling the callback, so the callback can start a new Sync. A
        /// response or a timeout that arrives with nothing pending does nothing.
        /// </summary>
        private void Finish(bool ok)
        {
            var done = _waiting;
            _waiting = null;
            if (done != null)
            {
                done(ok);
            }
        }
    }
}
