/*
 * Carries a single signed-byte value, cSecond, after the common header and moves it to and from
 * the wire through WireWriter and WireReader; construction stamps the header with version 3 and
 * type 4130.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class CountDownMsgDef : NetMsg
    {
        public const string LuaClass = "CountDownMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>
        /// MsgID, the WireMsgId literal and the constructor's iMsgType all hold 4130 and must
        /// change together.
        /// </summary>
        public const ushort MsgID = 4130;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// cSecond is an sbyte, so it ranges from -128 to 127.
        /// </summary>
        public sbyte cSecond;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4130; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public CountDownMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4130;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSecond);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSecond = r.SByte();
        }
    }
}
