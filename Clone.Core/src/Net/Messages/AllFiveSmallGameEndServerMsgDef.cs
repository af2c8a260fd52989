/*
 * Describes an end-of-round server message: a header, a 4-by-21 card table, four Int32 totals, an
 * Int32 game id, a reason byte and four more signed bytes. Both methods must list the fields in
 * the same order and at the same widths. Swapping an Int32 and an SByte on one side would shift
 * every value that follows. ReadFields builds every array again from scratch, and the constructor
 * stamps the header with MsgID for outgoing use.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AllFiveSmallGameEndServerMsgDef : NetMsg
    {
        public const string LuaClass = "AllFiveSmallGameEndServerMsgDef";
        public const string LuaModule = "AllFiveMsgs.lua";
        public const ushort MsgID = 8459;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The shape here is four rows of 21, the reverse of the send-card filter's 21-by-4 table.
        /// The loop bounds in both methods must match this shape.
        /// </summary>
        public sbyte[][] cCards = WireInit.Rows<sbyte[]>(4, () => new sbyte[21]);
        public int[] iGameTotalWinScore = new int[4];
        public int iGameId;
        public sbyte cGameOverReason;
        public sbyte[] cAllLosePoint = new sbyte[4];
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AllFiveSmallGameEndServerMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Values are written row by row: all 21 of cCards[0], then cCards[1], and so on. So
            // cCards[1][0] is value 21 (zero-based) of this 84-value block.
            WireInit.CheckLength(cCards, 4, "AllFiveSmallGameEndServerMsgDef.cCards");
            for (int i = 0; i < 4; i++)
            {
                WireInit.CheckLength(cCards[i], 21, "AllFiveSmallGameEndServerMsgDef.cCards");
                for (int _j = 0; _j < 21; _j++)
                {
                    w.SByte(cCards[i][_j]);
                }
            }
            WireInit.CheckLength(iGameTotalWinScore, 4, "AllFiveSmallGameEndServerMsgDef.iGameTotalWinScore");
            for (int i = 0; i < 4; i++)
            {
                w.Int32(iGameTotalWinScore[i]);
            }
            // The game id sits between the score array and the reason byte, and ReadFields reads
            // it from the same slot.
            w.Int32(iGameId);
            w.SByte(cGameOverReason);
            WireInit.CheckLength(cAllLosePoint, 4, "AllFiveSmallGameEndServerMsgDef.cAllLosePoint");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cAllLosePoint[i]);
            }
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Each row is allocated inside the loop, so the read always produces four independent
            // 21-element rows whatever the instance held before.
            cCards = new sbyte[4][];
            for (int i = 0; i < 4; i++)
            {
                cCards[i] = new sbyte[21];
                for (int _j = 0; _j < 21; _j++)
                {
                    cCards[i][_j] = r.SByte();
                }
            }
            iGameTotalWinScore = new int[4];
            for (int i = 0; i < 4; i++)
            {
                iGameTotalWinScore[i] = r.Int32();
            }
            iGameId = r.Int32();
            cGameOverReason = r.SByte();
            cAllLosePoint = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cAllLosePoint[i] = r.SByte();
            }
        }
    }
}
