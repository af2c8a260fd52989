using System;
using System.Globalization;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Olympus;
using Clone.Core.Net.Wire;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// The Olympus server, driven through the typed link: answers the sit-down, deals one round
    /// per spin request through <see cref="Server"/>, and stays silent on the game exit.
    /// </summary>
    public sealed class ZeusMockCmdServer : IMockGameServer
    {
        /// <summary>
        /// The table id sent back in the sit-down reply.
        /// </summary>
        public long TempTableId { get; set; } = 1;

        private readonly MsgClassMap _requests = new MsgClassMap("ZeusMockCmdServer requests")
            .Add<SitDownReqDef>()
            .Add<SlotGameStartReqDef>()
            .Add<BGameExitMsgDef>();

        public ZeusMockCmdServer(ZeusMockServer server)
        {
            Server = server ?? throw new ArgumentNullException("server");
        }

        public ZeusMockServer Server { get; }

        /// <summary>
        /// Requests whose iGameType was not the one the server expected; the round is dealt all the
        /// same.
        /// </summary>
        public int GameTypeMismatches { get; private set; }

        public string LastGameTypeMismatch { get; private set; }

        public IMsgClassMap Requests
        {
            get { return _requests; }
        }

        public void OnOpen(IMockServerLink link)
        {
        }

        public void OnRequest(NetMsg request, IMockServerLink link)
        {
            if (request is SitDownReqDef) { SitDown(link); return; }
            if (request is SlotGameStartReqDef start) { Round(start, link); return; }
            // The game exit is answered with nothing.
            if (request is BGameExitMsgDef) return;
            throw new InvalidOperationException("ZeusMockCmdServer: no answer for " + request.WireName);
        }

        /// <summary>
        /// Four replies at once: the seat, the player, the pay table rows and the game's base info.
        /// </summary>
        private void SitDown(IMockServerLink link)
        {
            link.Push(new SitDownResDef
            {
                cResult = (sbyte)SitDownResult.SitDownSuccess,
                lTableID = TempTableId,
            });
            link.Push(new ClientPlayerInfoDef
            {
                iUserID = link.UserId,
                iJQ = Server.Wallet.Gold,
            });
            link.Push(ZeusWire.ItemInfoToWire(Server.ItemInfos()));
            link.Push(ZeusWire.ToWire(Server.BaseInfoNotice()));
        }

        /// <summary>
        /// One round as one reply; a spin the server refuses gets no reply and is counted in
        /// <see cref="ZeusMockServer.Refused"/>.
        /// </summary>
        private void Round(SlotGameStartReqDef request, IMockServerLink link)
        {
            int expected = Server.NextGameType;
            if (request.iGameType != expected)
            {
                GameTypeMismatches++;
                LastGameTypeMismatch = string.Format(CultureInfo.InvariantCulture,
                    "iGameType {0}, the server expected {1} ({2})", request.iGameType, expected,
                    Server.SpinOpen ? "the next round of an open spin" : expected == ZeusWinRule.FreeGame
                        ? Server.FreeTimes + " free spins left" : "a main spin");
            }
            ZeusRoundInfo round = Server.Request(request.iUnitBet, request.llBetJQ);
            if (round == null) return;
            link.Push(ZeusWire.ToWire(round));
        }
    }
}
