using System;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;
using Clone.Core.Olympus;

namespace Clone.Core.Net.Olympus
{
    /// <summary>One landed cmd decoded: its kind, its msg and what it carries.</summary>
    public sealed class ZeusCmdView
    {
        /// <summary>Which of the scene's cmds this landed on.</summary>
        public ZeusCmdKind Kind { get; internal set; }

        /// <summary>The cmd's name (ZeusSlotSitDownCmd, ZeusGameItemInfoCmd, ...).</summary>
        public string CmdName { get; internal set; }

        /// <summary>The decoded msg, every time.</summary>
        public NetMsg Msg { get; internal set; }

        /// <summary>The result code the sit-down answer carries.</summary>
        public int SitDownResult { get; internal set; }

        /// <summary>The table the sit-down reported (lTableID), zero for every other cmd.</summary>
        public long TableId { get; internal set; }

        /// <summary>The item info rows.</summary>
        public int[][] ItemRows { get; internal set; }

        /// <summary>The decoded base info notice.</summary>
        public ZeusBaseInfoNotice BaseInfo { get; internal set; }

        /// <summary>The decoded game info round.</summary>
        public ZeusRoundInfo Round { get; internal set; }

        /// <summary>The reported balance.</summary>
        public long PlayerJq { get; internal set; }

        /// <summary>The rank notice's force pool.</summary>
        public long ForceJq { get; internal set; }

        public override string ToString() => CmdName + "(" + (Msg == null ? "null" : Msg.WireName) + ")";
    }

    /// <summary>Decoding a landed cmd into a <see cref="ZeusCmdView"/>.</summary>
    public static class ZeusCmdViews
    {
        public static ZeusCmdView Decode(ICmd cmd)
        {
            if (cmd is null)
                throw new ArgumentNullException(nameof(cmd));
            // Cmds with no case below keep the kind Other and only their name and msg.
            var view = new ZeusCmdView { CmdName = cmd.Name, Msg = cmd.Msg, Kind = ZeusCmdKind.Other };
            switch (cmd.Name)
            {
                case "ZeusSlotSitDownCmd":
                    // Each case throws through Expect when the msg is not the type its name
                    // implies, so a mismatch surfaces here and never as a half-filled view.
                    var sd = Expect<SitDownResDef>(cmd);
                    view.Kind = ZeusCmdKind.SitDown;
                    view.SitDownResult = sd.cResult;
                    view.TableId = sd.lTableID;
                    break;
                case "ZeusGameItemInfoCmd":
                    view.Kind = ZeusCmdKind.ItemInfo;
                    view.ItemRows = ZeusWire.ItemInfoFromWire(Expect<ZeusGameItemInfoDef>(cmd));
                    break;
                case "ZeusBaseInfoNoticeCmd":
                    view.Kind = ZeusCmdKind.BaseInfo;
                    view.BaseInfo = ZeusWire.FromWire(Expect<ZeusBaseInfoNoticeDef>(cmd));
                    break;
                case "ZeusGameInfoNoticeCmd":
                    view.Kind = ZeusCmdKind.GameInfo;
                    view.Round = ZeusWire.FromWire(Expect<ZeusGameInfoNoticeDef>(cmd));
                    break;
                case "ZeusPlayerInfoCmd":
                    view.Kind = ZeusCmdKind.PlayerInfo;
                    view.PlayerJq = Expect<ClientPlayerInfoDef>(cmd).iJQ;
                    break;
                case "RankInfoNoticeCmd":
                    view.Kind = ZeusCmdKind.RankInfo;
                    view.ForceJq = Expect<SlotClientRankInfoDef>(cmd).llForceJQ;
                    break;
            }
            return view;
        }

        /// <summary>
        /// Fails loudly with both the expected type and the actual wire name, to help trace which
        /// pairing of cmd and msg was wrong.
        /// </summary>
        private static T Expect<T>(ICmd cmd) where T : NetMsg
        {
            if (cmd.Msg is not T value)
                throw new InvalidOperationException(cmd.Name + " expects " + typeof(T).Name + ", got " + (cmd.Msg == null ? "null" : cmd.Msg.WireName));
            return value;
        }
    }
}
