/*
 * Notice 0x2002 carrying cPos and cRet as sbytes, followed by llChipsNum and llJQ as longs, after
 * the common header. WriteFields and ReadFields share this order, and the constructor presets
 * header version 3 and the id for outgoing messages.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasGetChipsNotice : NetMsg
    {
        public const string LuaClass = "TexasGetChipsNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2002;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cPos;
        public sbyte      cRet;
        public long       llChipsNum;
        public long       llJQ;

        public TexasGetChipsNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2002;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2002; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cRet);
            // Both longs follow the two sbytes; with C# sizes, the body after the header is 1 + 1
            // + 8 + 8 = 18 bytes.
            w.Int64(llChipsNum);
            w.Int64(llJQ);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cRet = r.SByte();
            llChipsNum = r.Int64();
            llJQ = r.Int64();
        }
    }
}
