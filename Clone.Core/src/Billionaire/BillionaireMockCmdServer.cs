using System;
using System.Collections.Generic;

using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// The Billionaire server, driven through the typed link: answers the sit-down,
    /// deals rounds through <see cref="Server"/>, and stays silent on the rest.
    /// </summary>
    public sealed class BillionaireMockCmdServer : IMockGameServer
    {
        /// <summary>
        /// The table id sent back in the sit-down reply.
        /// </summary>
        public long TempTableId { get; set; } = 1;

        /// <summary>
        /// The map lists every request type the link may decode for this server; a type left out
        /// here never reaches OnRequest.
        /// </summary>
        private readonly MsgClassMap _requests = new MsgClassMap("BillionaireMockCmdServer requests")
            .Add<SitDownReqDef>()
            .Add<ClientStateReqDef>()
            .Add<NewSlotGameStartReqDef>()
            .Add<FaceChatConfReqDef>()
            .Add<BGameExitMsgDef>()
            .Add<GameEndReqDef>();

        /// <summary>
        /// Every request that has arrived, in order, so a test reads what the client sent.
        /// </summary>
        public List<NetMsg> Requests { get; } = new List<NetMsg>();

        public BillionaireMockCmdServer(BillionaireMockServer server)
        {
            // The server is required because every sit-down and deal reads its wallet, config and
            // rounds.
            Server = server ?? throw new ArgumentNullException("server");
        }

        public BillionaireMockServer Server { get; }

        /// <summary>
        /// How many deals the server declined; a declined deal gets no reply.
        /// </summary>
        public int Refused { get; private set; }

        IMsgClassMap IMockGameServer.Requests
        {
            get { return _requests; }
        }

        public void OnOpen(IMockServerLink link)
        {
        }

        public void OnRequest(NetMsg request, IMockServerLink link)
        {
            // Recorded before dispatch, so even a request that throws below stays visible to the
            // test.
            Requests.Add(request);

            if (request is SitDownReqDef) { SitDown(link); return; }

            // The pattern match both tests the type and binds the typed request passed to Round.
            if (request is NewSlotGameStartReqDef deal) { Round(deal, link); return; }

            // These four are in the request map but get no reply; they are still recorded above.
            if (request is ClientStateReqDef || request is FaceChatConfReqDef
                || request is BGameExitMsgDef || request is GameEndReqDef)
            {
                // A question the table answers nothing to.
                return;
            }

            // Reached only by a type added to the request map without a branch here, so the gap
            // fails loudly.
            throw new InvalidOperationException("BillionaireMockCmdServer: no answer for " + ((WireStruct)request).WireName);
        }

        /// <summary>
        /// Three replies at once: the seat, the player and the game's base info.
        /// </summary>
        private void SitDown(IMockServerLink link)
        {
            // All three pushes use zero delay, so the seat, player and base info arrive together
            // and in this order.
            link.Push(new SitDownResDef
            {
                cResult = (sbyte)SitDownResult.SitDownSuccess,
                lTableID = TempTableId,
            }, 0);

            link.Push(new ClientPlayerInfoDef
            {
                iUserID = link.UserId,
                iJQ = Server.Wallet.Gold,
            }, 0);

            link.Push(BillionaireWire.BaseInfoToWire(Server), 0);
        }

        /// <summary>
        /// One round as one reply, after the configured latency. A deal the server
        /// declines gets no reply and is counted in <see cref="Refused"/>.
        /// </summary>
        private void Round(NewSlotGameStartReqDef request, IMockServerLink link)
        {
            BillionaireMockRound spin = Server.Request(request.iGameType, request.iUnitBet, request.llBetJQ);
            // A null round means the deal was declined; nothing is pushed, matching the config's
            // refusal rule.
            if (spin == null) { Refused++; return; }

            // Only round replies take the configured latency; sit-down replies are always
            // immediate.
            link.Push(BillionaireWire.ToWire(spin), Server.Config.TempReplyLatencySeconds);
        }
    }
}
