/*
 * Carries a chat selection as message 4113: after the common header come three signed bytes, cPos,
 * cChatType and cIndex, then the 32-bit iMsgID.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class GameChatInfoDef : NetMsg
    {
        public const string LuaClass = "GameChatInfoDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4113;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos;
        public sbyte cChatType;
        public sbyte cIndex;
        /// <summary>
        /// iMsgID is a body field, separate from msgHeadInfo.iMsgType; the constructor sets only
        /// the latter, so iMsgID stays 0 until assigned.
        /// </summary>
        public int iMsgID;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4113; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public GameChatInfoDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4113;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cChatType);
            w.SByte(cIndex);
            w.Int32(iMsgID);
        }

        /// <summary>
        /// Fields are read in exactly the order WriteFields emits them, header first.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cPos = r.SByte();
            cChatType = r.SByte();
            cIndex = r.SByte();
            iMsgID = r.Int32();
        }
    }
}
