using System;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Layers;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Mock;
using Clone.Core.Olympus;

namespace Clone.Core.Net.Olympus
{
    /// <summary>
    /// The mock plug: the scene's cmd pipeline over a MockCmdIO joined to a ZeusMockCmdServer. There
    /// is no connection to make and no login to answer, so the plug sends the sit-down itself; landed
    /// cmds wait in the queue until the scene driver pulls them, as on <see cref="ZeusLivePlug"/>.
    /// </summary>
    public sealed class ZeusPlug : IZeusPlug
    {
        private readonly HandleTable _handles;

        public ZeusPlug(ZeusMockServer server, int userId, Func<double> clock = null)
        {
            if (server == null) throw new ArgumentNullException(nameof(server));
            Server = server;
            Adapter = new ZeusMockCmdServer(server);
            Cmds = new CmdQueue();
            Cmds.PauseAll(true);
            Cmds.InstantRunner = c => Instant?.Invoke(c);
            _handles = new HandleTable("zeus-mock");
            _handles.RegLayer(new CmdIOLayerZeusSlot(Cmds, null));
            IO = new MockCmdIO(_handles, Adapter, userId, clock);
        }

        public ZeusMockServer Server { get; }
        public ZeusMockCmdServer Adapter { get; }
        public MockCmdIO IO { get; }
        public CmdQueue Cmds { get; }

        public bool IsLive => false;
        public bool IsOpen => IO.IsOpen;
        public event Action<ICmd> Instant;

        public void Open() => IO.StartIO();

        public void OpenAfterPlacement(PlacementResult placement)
        {
            if (placement != null && placement.Outcome == PlacementOutcome.Placed) IO.StartIO();
        }

        public void Close()
        {
            IO.StopIO();
            Cmds.Clear();
        }

        public void Resume() => Cmds.PauseAll(false);

        public bool SendSitDown() => IO.Send(new SitDownReqDef());

        /// <summary>refused is set when the server declined the spin (a bet off the ladder or one the wallet cannot pay).</summary>
        public bool SendStart(int iType, ZeusBetState bet, out bool refused)
        {
            int before = Server.Refused;
            bool sent = IO.Send(ZeusWire.StartRequest(iType, bet));
            refused = sent && Server.Refused != before;
            return sent;
        }

        public bool SendExit() => IO.Send(new BGameExitMsgDef());
        public bool SendSyncPlayVip() => IO.Send(new SyncPlayVipReqDef());
        public bool SendSynAccount(string orderNum) => IO.Send(new SynAccountReqDef { cOrderNum = orderNum ?? "" });

        /// <summary>Always null: an in-process link has no transport to fail.</summary>
        public PlugNetError TakeNetError() => null;

        public int Pump() => IO.Pump();

        public bool TryNext(out ZeusCmdView view)
        {
            view = null;
            if (!Cmds.TryTake(out ICmd cmd))
                return false;
            view = ZeusCmdViews.Decode(cmd);
            return true;
        }

        public void DeliverRound(ZeusRoundInfo round)
        {
            var msg = ZeusWire.ToWire(round);
            var pair = _handles.Get(msg.WireMsgId);
            if (pair is null || pair.MsgClass != msg.GetType())
                throw new InvalidOperationException("no handle registered for " + msg.WireName + " (0x" + msg.WireMsgId.ToString("X4") + ")");
            pair.Handle(msg);
        }

        public double ExtraLatencySeconds
        {
            get => IO.ExtraLatencySeconds;
            set => IO.ExtraLatencySeconds = value;
        }

        public int GameTypeMismatches => Adapter.GameTypeMismatches;
        public string LastGameTypeMismatch => Adapter.LastGameTypeMismatch;
    }
}
