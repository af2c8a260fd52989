/*
 * Message 0x200A whose fixed part after the common header is cShowDownNum, cWinnerMsgNum and
 * sCanShowCardPos, written and read in that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasGameEndNotice : NetMsg
    {
        public const string LuaClass = "TexasGameEndNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x200A;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        /// <summary>
        /// Both counts are sbytes, so each can be at most 127.
        /// </summary>
        public sbyte      cShowDownNum;
        public sbyte      cWinnerMsgNum;
        public short      sCanShowCardPos;

        public const string LuaCustomStream = "lua/TexasHoldEmMsgs.lua:276";

        public TexasGameEndNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x200A;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x200A; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cShowDownNum);
            w.SByte(cWinnerMsgNum);
            // With C# sizes, the fixed part after the header is 1 + 1 + 2 = 4 bytes: two sbytes
            // followed by the short sCanShowCardPos.
            w.Int16(sCanShowCardPos);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cShowDownNum = r.SByte();
            cWinnerMsgNum = r.SByte();
            sCanShowCardPos = r.Int16();
        }
        protected internal override void ReadTrailer(WireReader r) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
        protected internal override void WriteTrailer(WireWriter w) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
    }
}
