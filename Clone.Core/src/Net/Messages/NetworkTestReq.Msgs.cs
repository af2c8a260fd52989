/*
 * Carries a ushort usDelay and two bytes, usNetType and ucFps, after the common header as message
 * 4106, read back in the same order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class NetworkTestReqDef : NetMsg
    {
        public const string LuaClass = "NetworkTestReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4106;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ushort usDelay;
        /// <summary>
        /// usNetType is declared byte and written with Byte, so despite its us prefix it holds only
        /// 0 to 255.
        /// </summary>
        public byte usNetType;
        public byte ucFps;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4106; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public NetworkTestReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4106;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // usDelay goes first after the header, followed by the two single-byte fields.
            w.UInt16(usDelay);
            w.Byte(usNetType);
            w.Byte(ucFps);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            usDelay = r.UInt16();
            usNetType = r.Byte();
            ucFps = r.Byte();
        }
    }
}
