using System;
using Clone.Core.App.Backend;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Olympus;
using Clone.Core.Net.Wire;

namespace Clone.Core.Slot
{
    /// <summary>
    /// What claiming the in-game relief came to.
    /// </summary>
    public sealed class ReliefClaimResult
    {
        public ReliefClaimOutcome Outcome { get; internal set; }

        /// <summary>The pay: the reply's receiveJQ.</summary>
        public long ReceiveJq { get; internal set; }

        /// <summary>The refusal's message.</summary>
        public string Message { get; internal set; } = "";

        /// <summary>The order that paid the relief.</summary>
        public string OrderId { get; internal set; } = "";

        public string? Error { get; internal set; }

        /// <summary>The alert text: the tips text, a separator, the reason.</summary>
        public string NetworkAlertText(string tips) => tips + " -- " + (Error ?? "nil");
    }

    /// <summary>
    /// The in-game relief: RequestWindow asks for the window, OnSyncPlayVipRes handles the answer and Claim is the button callback.
    /// </summary>
    public sealed class InGameRelief
    {
        public const int OpenWinNone = 0;
        public const int OpenWinPlayVip = 1;
        public const int OpenWinRelief = 2;

        public InGameRelief(Func<NetMsg, bool> send, GameOrderSync sync, Func<ServerReply> claimHttp)
        {
            _send = send ?? throw new ArgumentNullException(nameof(send));
            _sync = sync ?? throw new ArgumentNullException(nameof(sync));
            _claimHttp = claimHttp ?? throw new ArgumentNullException(nameof(claimHttp));
        }

        private readonly Func<NetMsg, bool> _send;
        private readonly GameOrderSync _sync;
        private readonly Func<ServerReply> _claimHttp;

        private bool _claiming;

        /// <summary>
        /// Which window the pending request asked for: 1 the play-VIP window, 2 the relief one, 0 nothing.
        /// </summary>
        public int SyncToOpenWin { get; private set; }

        /// <summary>How many SyncPlayVipReq were sent.</summary>
        public int WindowRequests { get; private set; }

        public bool Claiming => _claiming;

        /// <summary>Asks for the relief window: SyncToOpenWin = 2, then sends SyncPlayVipReq.</summary>
        public bool RequestWindow()
        {
            // Set before sending so the reply handler knows which window was asked for, even if
            // the send fails.
            SyncToOpenWin = 2;
            WindowRequests++;
            return _send(new SyncPlayVipReqDef());
        }

        /// <summary>Only a successful reply (cSuccess 0) returns the window asked for; anything else opens nothing.</summary>
        public int OnSyncPlayVipRes(SyncPlayVipResDef msg)
        {
            if (msg == null)
            {
                throw new ArgumentNullException(nameof(msg));
            }

            // Cleared on every reply so a later unsolicited reply opens nothing.
            var syncToOpenWin = SyncToOpenWin;
            SyncToOpenWin = 0;

            return msg.cSuccess == 0 ? syncToOpenWin : 0;
        }

        /// <summary>
        /// The relief call, then the order sync, then one of the three branches.
        /// Re-entrant claims are ignored while one is in flight.
        /// </summary>
        public void Claim(Action<ReliefClaimResult> done)
        {
            if (done == null)
            {
                throw new ArgumentNullException(nameof(done));
            }

            // A second tap while a claim is in flight is dropped without calling done.
            if (_claiming)
            {
                return;
            }

            _claiming = true;
            var reply = _claimHttp();
            // int.MinValue in Ret marks a transport failure rather than a server refusal.
            if (reply == null || reply.Ret == int.MinValue)
            {
                Finish(done, new ReliefClaimResult { Outcome = ReliefClaimOutcome.TransportFailed });
                return;
            }

            if (!reply.Success)
            {
                Finish(done, new ReliefClaimResult { Outcome = ReliefClaimOutcome.Refused, Message = reply.Msg });
                return;
            }

            // Missing fields default to an empty order and zero pay; the order is still synced.
            var order = reply.Text("CZId") ?? "";
            var paid = reply.Long("receiveJQ") ?? 0L;
            // Claiming stays true until the sync calls back; if it never does, further claims are
            // ignored.
            _sync.Sync(order, ok => Finish(done, new ReliefClaimResult
            {
                Outcome = ok ? ReliefClaimOutcome.Paid : ReliefClaimOutcome.SyncFailed,
                ReceiveJq = ok ? paid : 0L,
                OrderId = order
            }));
        }

        /// <summary>
        /// The flag is cleared before done runs so done may start a new claim.
        /// </summary>
        private void Finish(Action<ReliefClaimResult> done, ReliefClaimResult r)
        {
            _claiming = false;
            done(r);
        }
    }
}
