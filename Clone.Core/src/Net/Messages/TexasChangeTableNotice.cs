/*
 * Notice 0x2017 holding two sbytes, cPos and cRet, after the common header. The constructor sets
 * header version 3 and the id, and the field order in WriteFields and ReadFields must stay
 * identical.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasChangeTableNotice : NetMsg
    {
        public const string LuaClass = "TexasChangeTableNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2017;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cPos;
        public sbyte      cRet;

        public TexasChangeTableNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2017;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2017; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cRet);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // The header is decoded into a freshly created MsgHeadDef rather than into the one the
            // constructor prepared.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cRet = r.SByte();
        }
    }
}
