/*
 * Describes one fixed-layout server message: a header, then a 21-entry legal-card array, a 4-entry
 * current-point array, one card value and a 21-by-4 table of previous points. WriteFields and
 * ReadFields visit the same fields in the same order, so changing one without the other misaligns
 * every value after the change. After the header come exactly 21 + 4 + 1 + 84 = 110 signed bytes.
 * The constructor fills in the header so an outgoing instance already carries MsgID, and
 * ReadFields replaces that header with the one read from the wire.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AllFiveSendCardFilterServerMsgDef : NetMsg
    {
        public const string LuaClass = "AllFiveSendCardFilterServerMsgDef";
        public const string LuaModule = "AllFiveMsgs.lua";
        public const ushort MsgID = 8456;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte[] cLegalCards = new sbyte[21];
        public sbyte[] cCurPoint = new sbyte[4];
        public sbyte cAllFiveCard;
        /// <summary>
        /// This is a jagged table of 21 rows. Each call of the lambda returns a separate 4-element
        /// row.
        /// </summary>
        public sbyte[][] cPrePoint = WireInit.Rows<sbyte[]>(21, () => new sbyte[4]);
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        /// <summary>
        /// Returns the live field, so once ReadFields assigns a new msgHeadInfo this property
        /// reports the received header instead of the one the constructor filled in.
        /// </summary>
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AllFiveSendCardFilterServerMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The loop below always indexes exactly 21 entries, and indexing a shorter array would
            // throw IndexOutOfRangeException.
            WireInit.CheckLength(cLegalCards, 21, "AllFiveSendCardFilterServerMsgDef.cLegalCards");
            for (int i = 0; i < 21; i++)
            {
                w.SByte(cLegalCards[i]);
            }
            WireInit.CheckLength(cCurPoint, 4, "AllFiveSendCardFilterServerMsgDef.cCurPoint");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cCurPoint[i]);
            }
            w.SByte(cAllFiveCard);
            // Rows go out in row-major order, so cPrePoint[2][1] is value 2 * 4 + 1 = 9
            // (zero-based) of this 84-value block. Each row gets its own length check because a
            // correct outer length says nothing about the rows.
            WireInit.CheckLength(cPrePoint, 21, "AllFiveSendCardFilterServerMsgDef.cPrePoint");
            for (int i = 0; i < 21; i++)
            {
                WireInit.CheckLength(cPrePoint[i], 4, "AllFiveSendCardFilterServerMsgDef.cPrePoint");
                for (int _j = 0; _j < 4; _j++)
                {
                    w.SByte(cPrePoint[i][_j]);
                }
            }
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Fresh arrays are allocated on every read, so an array a caller kept from earlier
            // keeps its old contents.
            cLegalCards = new sbyte[21];
            for (int i = 0; i < 21; i++)
            {
                cLegalCards[i] = r.SByte();
            }
            cCurPoint = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cCurPoint[i] = r.SByte();
            }
            cAllFiveCard = r.SByte();
            cPrePoint = new sbyte[21][];
            for (int i = 0; i < 21; i++)
            {
                cPrePoint[i] = new sbyte[4];
                for (int _j = 0; _j < 4; _j++)
                {
                    cPrePoint[i][_j] = r.SByte();
                }
            }
        }
    }
}
