/*
 * Sends a single signed-byte cOption after the common header as message 4108, with the header set
 * to version 3 and type 4108 when the object is built.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class GameEndReqDef : NetMsg
    {
        public const string LuaClass = "GameEndReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4108;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// cOption stays 0 if it is never set.
        /// </summary>
        public sbyte cOption;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4108; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public GameEndReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4108;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cOption);
        }

        /// <summary>
        /// Reading swaps in the header object returned by r.Struct before reading cOption, matching
        /// the write order.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cOption = r.SByte();
        }
    }
}
