/*
 * Holds a single signed-byte cRet after the common header as message 65444, stamped with version 3
 * on construction.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class JoinChooseRoomResDef : NetMsg
    {
        public const string LuaClass = "JoinChooseRoomResDef";
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>
        /// The same value appears as the WireMsgId literal and the constructor's iMsgType, and all
        /// three must match.
        /// </summary>
        public const ushort MsgID = 65444;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cRet;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 65444; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public JoinChooseRoomResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65444;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cRet);
        }

        /// <summary>
        /// After reading, msgHeadInfo is the object returned by r.Struct, not the one created with
        /// the class.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cRet = r.SByte();
        }
    }
}
