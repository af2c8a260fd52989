// =====================================================================
// THIS FILE IS GENERATED - DO NOT EDIT BY HAND.
//
// Source:  Message/WildMsgs.lua
//
// Unmodeled fields and messages report a WireFormatException when used.
// =====================================================================
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class DominoFastBigGameEndNotice : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte[][] cCards = WireInit.Rows(4, () => { return new sbyte[21]; });
        public int[] iJQNum = new int[4];
        public int[] iAddExp = new int[4];
        public int[] iPoint = new int[4];
        public sbyte[] cJQState = new sbyte[4];
        public int iRoomBasePoint = default;
        public sbyte cCountDown = default;
        public sbyte cWinnerPos = default;
        public byte[] ucAMatchScore = new byte[4];
        public sbyte[] cEscape = new sbyte[4];
        public const string LuaClass = "DominoFastBigGameEndNotice";
        public const string LuaModule = "WildMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public const ushort MsgID = 8461;
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public DominoFastBigGameEndNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8461;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(cCards, 4, "DominoFastBigGameEndNotice.cCards");
            for (int i = 0; i < 4; i++)
            {
                WireInit.CheckLength(cCards[i], 21, "DominoFastBigGameEndNotice.cCards");
                for (int j = 0; j < 21; j++)
                {
                    w.SByte(cCards[i][j]);
                }
            }
            WireInit.CheckLength(iJQNum, 4, "DominoFastBigGameEndNotice.iJQNum");
            for (int i = 0; i < 4; i++)
            {
                w.Int32(iJQNum[i]);
            }
            WireInit.CheckLength(iAddExp, 4, "DominoFastBigGameEndNotice.iAddExp");
            for (int i = 0; i < 4; i++)
            {
                w.Int32(iAddExp[i]);
            }
            WireInit.CheckLength(iPoint, 4, "DominoFastBigGameEndNotice.iPoint");
            for (int i = 0; i < 4; i++)
            {
                w.Int32(iPoint[i]);
            }
            WireInit.CheckLength(cJQState, 4, "DominoFastBigGameEndNotice.cJQState");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cJQState[i]);
            }
            w.Int32(iRoomBasePoint);
            w.SByte(cCountDown);
            w.SByte(cWinnerPos);
            WireInit.CheckLength(ucAMatchScore, 4, "DominoFastBigGameEndNotice.ucAMatchScore");
            for (int i = 0; i < 4; i++)
            {
                w.Byte(ucAMatchScore[i]);
            }
            WireInit.CheckLength(cEscape, 4, "DominoFastBigGameEndNotice.cEscape");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cEscape[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cCards = new sbyte[4][];
            for (int i = 0; i < 4; i++)
            {
                cCards[i] = new sbyte[21];
                for (int j = 0; j < 21; j++)
                {
                    cCards[i][j] = r.SByte();
                }
            }
            iJQNum = new int[4];
            for (int i = 0; i < 4; i++)
            {
                iJQNum[i] = r.Int32();
            }
            iAddExp = new int[4];
            for (int i = 0; i < 4; i++)
            {
                iAddExp[i] = r.Int32();
            }
            iPoint = new int[4];
            for (int i = 0; i < 4; i++)
            {
                iPoint[i] = r.Int32();
            }
            cJQState = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cJQState[i] = r.SByte();
            }
            iRoomBasePoint = r.Int32();
            cCountDown = r.SByte();
            cWinnerPos = r.SByte();
            ucAMatchScore = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                ucAMatchScore[i] = r.Byte();
            }
            cEscape = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cEscape[i] = r.SByte();
            }
        }
    }
}
