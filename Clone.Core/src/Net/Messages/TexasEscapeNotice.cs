/*
 * Notice 0x200F with the same shape as the change-table and play-next-game notices: cPos then cRet
 * after the common header, written and read in that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasEscapeNotice : NetMsg
    {
        public const string LuaClass = "TexasEscapeNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x200F;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cPos;
        /// <summary>
        /// Both fields are single sbytes, so each ranges from -128 to 127.
        /// </summary>
        public sbyte      cRet;

        public TexasEscapeNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x200F;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x200F; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cRet);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // The header must be read first because WriteFields emits it first; the two sbytes
            // follow immediately.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cRet = r.SByte();
        }
    }
}
