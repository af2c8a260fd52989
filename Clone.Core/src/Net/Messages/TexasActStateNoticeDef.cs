/*
 * Defines message 0x2022 in the TexasHoldEmMsgs.lua module and moves its fields to and from the
 * wire. The constructor stamps the header with version 3 and the message id. WriteFields emits the
 * header struct, then iDurationSecond, cState and cNum in that order. ReadFields consumes them in
 * the same order and replaces the header with the one received.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasActStateNoticeDef : NetMsg
    {
        public const string LuaClass = "TexasActStateNoticeDef";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        /// <summary>
        /// The id appears three times: here, in the constructor and in WireMsgId. All three must
        /// change together, or the header stamped on new messages will disagree with WireMsgId.
        /// </summary>
        public const ushort MsgID = 0x2022;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public int        iDurationSecond;
        public sbyte      cState;
        public sbyte      cNum;

        public const string LuaCustomStream = "lua/TexasHoldEmMsgs.lua:716";

        public TexasActStateNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2022;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2022; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iDurationSecond);
            w.SByte(cState);
            w.SByte(cNum);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iDurationSecond = r.Int32();
            cState = r.SByte();
            cNum = r.SByte();
        }
        protected internal override void ReadTrailer(WireReader r) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
        protected internal override void WriteTrailer(WireWriter w) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
    }
}
