using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Layers;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;
using Clone.Core.Olympus;

namespace Clone.Core.Net.Olympus
{
    /// <summary>
    /// The live plug: the scene's cmd pipeline over an IO the caller connects. Landed cmds wait in the
    /// queue until the scene driver pulls them, sends go through the IO, a login answer that asks for it
    /// sits the table down, a kick records its code, and a placement that answers reopens the connection.
    /// </summary>
    public sealed class ZeusLivePlug : IZeusPlug, IResumeProbe
    {
        private readonly ICmdIO _io;
        private readonly Func<int> _pump;
        private readonly HandleTable _handles;
        private PlugNetError _netError;
        /// <summary>Every cmd the queue ran instantly.</summary>
        private readonly List<ICmd> _instantSeen = new();

        /// <summary>The cNeedSitDown of the last login answer; -1 before any.</summary>
        public int LastNeedSitDown { get; private set; } = -1;

        public ZeusLivePlug(ICmdIO io, CmdQueue cmds, HandleTable handles, Func<int> pump)
        {
            _io = io ?? throw new ArgumentNullException(nameof(io));
            Cmds = cmds ?? throw new ArgumentNullException(nameof(cmds));
            _handles = handles ?? throw new ArgumentNullException(nameof(handles));
            _pump = pump ?? throw new ArgumentNullException(nameof(pump));
            // Landed cmds stay put until the scene driver pulls them.
            Cmds.PauseAll(true);
            // Cmds the queue runs instantly are recorded and raised.
            Cmds.InstantRunner = c =>
            {
                // Instant cmds are kept as well as raised, so they can be inspected after the fact
                // even when nobody subscribed.
                _instantSeen.Add(c);
                Instant?.Invoke(c);
            };
        }

        public CmdQueue Cmds { get; }
        public bool IsLive => true;
        public bool IsOpen => _io.IsOpen;

        public void ProbeAfterResume(double graceSeconds)
        {
            // The probe is only forwarded while the IO is open and when the IO itself supports it;
            // otherwise the call does nothing.
            if (_io.IsOpen && _io is IResumeProbe probe)
                probe.ProbeAfterResume(graceSeconds);
        }
        public IReadOnlyList<ICmd> InstantSeen => _instantSeen;
        public event Action<ICmd> Instant;
        public int? KickCode { get; private set; }

        /// <summary>The failure last reported, taken once; null when there is none.</summary>
        public PlugNetError TakeNetError()
        {
            // Reading clears the error, so two callers never both act on the same failure.
            var failure = _netError;
            _netError = null;
            return failure;
        }

        /// <summary>Report a transport failure.</summary>
        public void ReportIoError(int code, string text, bool throughServerAlert, string extraMsg = "")
            => _netError = new PlugNetError(code, text, throughServerAlert, extraMsg);

        public int ExitsSent { get; private set; }
        public event Action<int> Kicked;
        public int SitDownsSent { get; private set; }
        /// <summary>Always zero; a set is ignored.</summary>
        public double ExtraLatencySeconds
        {
            get => 0d;
            set { }
        }
        public int GameTypeMismatches => 0;
        public string LastGameTypeMismatch => null;
        public void Open()
        {
            _io.StartIO();
        }

        /// <summary>Forgets the scene's game server; called when a placement opens again.</summary>
        public Action ForgetGameServer { get; set; }
        /// <summary>Records the placed host and port before the connection reopens.</summary>
        public Action<string, int> SetCenterServer { get; set; }
        public int PlacedReopens { get; private set; }
        /// <summary>
        /// A placed answer records the host and port and reopens now, an unanswered one is reported as a
        /// network error; a refused one is not accepted here, it goes through <see cref="SceneReconnect.Decide"/>.
        /// </summary>
        public void OpenAfterPlacement(PlacementResult placement)
        {
            if (placement is null)
                throw new ArgumentNullException(nameof(placement));
            switch (placement.Outcome)
            {
                case PlacementOutcome.Placed:
                    // The host and port are recorded and the old game server is forgotten before
                    // StartIO, so the reopened connection uses the new placement.
                    PlacedReopens++;
                    SetCenterServer?.Invoke(placement.CenterHost, placement.CenterPort);
                    ForgetGameServer?.Invoke();
                    _io.StartIO();
                    break;
                case PlacementOutcome.NoAnswer:
                    // -5 is the code used here for a placement that got no answer; the message
                    // falls back to a fixed text when the result has none.
                    ReportIoError(-5, string.IsNullOrEmpty(placement.Message)
                        ? "the room could not be asked for again" : placement.Message, false);
                    break;
                default:
                    throw new ArgumentException("a refused placement is not dialled or retried: route it with SceneReconnect.Decide", nameof(placement));
            }
        }

        public void Close()
        {
            _io.StopIO();
            // Queued cmds from the closed connection are dropped, so they are never pulled after a
            // reopen.
            Cmds.Clear();
        }
        public void Resume() => Cmds.PauseAll(false);

        /// <summary>Nothing to send: the sit-down follows the login answer.</summary>
        public bool SendSitDown() => true;

        internal void OnLoginRes(LoginResDef msg)
        {
            LastNeedSitDown = msg.cNeedSitDown;
            // The sit-down is sent only when the login answer asks for it with 1; the count grows
            // only when the send went out.
            if (msg.cNeedSitDown != 1)
                return;
            if (_io.Send(new SitDownReqDef()))
                SitDownsSent++;
        }

        internal void OnKick(CommonClientResDef msg)
        {
            KickCode = msg.iErrorID;
            _netError = new PlugNetError(msg.iErrorID,
                "the server closed the game connection (code " + msg.iErrorID + ")", true, "");
            // An undo error keeps the queued cmds, while any other kick clears them before
            // listeners hear of it.
            if (!GameServerErrors.IsUndoError(msg.iErrorID))
                Cmds.Clear();
            Kicked?.Invoke(msg.iErrorID);
        }
        /// <summary>Sends the game exit; counted only when it went out.</summary>
        public bool SendExit()
        {
            var ready = _io.Send(new BGameExitMsgDef());
            if (ready)
                ExitsSent++;
            return ready;
        }
        /// <returns>whether the request went out.</returns>
        public bool SendSyncPlayVip() => _io.Send(new SyncPlayVipReqDef());
        /// <summary>Confirms an order with the server.</summary>
        public bool SendSynAccount(string orderNum) => _io.Send(new SynAccountReqDef { cOrderNum = orderNum ?? "" });
        /// <summary>The spin request; never refused here.</summary>
        /// <returns>false when the send failed.</returns>
        public bool SendStart(int iType, ZeusBetState bet, out bool refused)
        {
            // This path never refuses, so refused is always false and only the send result
            // matters.
            refused = false;
            return _io.Send(ZeusWire.StartRequest(iType, bet));
        }
        public int Pump() => _pump();

        /// <summary>Takes and decodes the next queued cmd; false once the queue is empty.</summary>
        public bool TryNext(out ZeusCmdView view)
        {
            view = null;
            if (!Cmds.TryTake(out ICmd cmd))
                return false;
            view = ZeusCmdViews.Decode(cmd);
            return true;
        }

        /// <summary>Feeds a round back through the handle registered for its msg.</summary>
        public void DeliverRound(ZeusRoundInfo round)
        {
            var msg = ZeusWire.ToWire(round);
            var pair = _handles.Get(msg.WireMsgId);
            // The message type is also checked, so that an id registered to another class cannot
            // be handed a message it does not expect.
            if (pair is null || pair.MsgClass != msg.GetType())
                throw new InvalidOperationException("no handle registered for " + msg.WireName + " (0x" + msg.WireMsgId.ToString("X4") + ")");
            pair.Handle(msg);
        }

        /// <summary>Builds the pipeline over the IO the factory connects to the handles.</summary>
        /// <returns>the plug over the transport the caller connects; the caller starts it, pumps it and drains it.</returns>
        public static ZeusLivePlug Create(Func<HandleTable, ICmdIO> ioFactory, Func<ICmdIO, int> pump)
        {
            if (ioFactory is null)
                throw new ArgumentNullException(nameof(ioFactory));
            if (pump is null)
                throw new ArgumentNullException(nameof(pump));
            var cmds = new CmdQueue();
            // The plug is declared before the layers because their callbacks capture it. A login
            // or kick that lands before the constructor returns is dropped by the ?. operator.
            ZeusLivePlug plug = null;
            var handles = new HandleTable("zeus-live");
            handles.RegLayer(new CmdIOLayerZeusSlot(cmds, null));
            handles.RegLayer(new CmdIOLayerGameSession(cmds,
                m => plug?.OnLoginRes(m), m => plug?.OnKick(m)));
            var io = ioFactory(handles);
            // The pump closure captures the IO, so callers can pump without holding the transport
            // themselves.
            plug = new ZeusLivePlug(io, cmds, handles, () => pump(io));
            return plug;
        }
    }
}
