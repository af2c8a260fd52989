/*
 * Moves a chat entry with free text between object and wire: the header, then the signed bytes
 * cPos and cChatType, then the cWords string, then the 32-bit iMsgID, read back in the same order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class CustomizeChatMsgDef : NetMsg
    {
        public const string LuaClass = "CustomizeChatMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4115;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos;
        public sbyte cChatType;
        /// <summary>
        /// cWords starts as an empty string rather than null, so a message written without setting
        /// it still passes a string to w.Str.
        /// </summary>
        public string cWords = "";
        public int iMsgID;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4115; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public CustomizeChatMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4115;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cChatType);
            // The width 160 passed here is repeated in ReadFields, and both sides must use the
            // same value.
            w.Str(cWords, 160);
            w.Int32(iMsgID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cPos = r.SByte();
            cChatType = r.SByte();
            cWords = r.Str(160);
            iMsgID = r.Int32();
        }
    }
}
