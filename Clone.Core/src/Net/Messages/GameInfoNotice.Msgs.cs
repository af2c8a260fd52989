/*
 * Carries two unsigned 16-bit fields, usGamePoint and usTemp, after the common header as message
 * 4137; both are written and read, in that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class GameInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "GameInfoNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4137;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// usGamePoint is a ushort, so it holds 0 to 65535 and cannot carry a negative value.
        /// </summary>
        public ushort usGamePoint;
        /// <summary>
        /// usTemp has no other use in this class but still occupies its slot on the wire, so it
        /// cannot be dropped without changing the layout.
        /// </summary>
        public ushort usTemp;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4137; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public GameInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4137;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt16(usGamePoint);
            w.UInt16(usTemp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            usGamePoint = r.UInt16();
            usTemp = r.UInt16();
        }
    }
}
