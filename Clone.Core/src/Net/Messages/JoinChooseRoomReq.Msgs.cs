/*
 * Sends message 65443 with the common header followed by iUserID, iChooseRoomID, the szUserToken
 * string and cVipType, written and read in that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class JoinChooseRoomReqDef : NetMsg
    {
        public const string LuaClass = "JoinChooseRoomReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>
        /// MsgID, WireMsgId and the constructor's iMsgType all carry 65443; JoinChooseRoomPwdReqDef
        /// uses 65445 for the same fields plus usPwd.
        /// </summary>
        public const ushort MsgID = 65443;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iUserID;
        public int iChooseRoomID;
        public string szUserToken = "";
        /// <summary>
        /// cVipType is an sbyte, ranging from -128 to 127, and is the last field on the wire.
        /// </summary>
        public sbyte cVipType;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 65443; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public JoinChooseRoomReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65443;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.Int32(iChooseRoomID);
            // The 32 passed as the width is repeated in ReadFields, and the two must stay equal.
            w.Str(szUserToken, 32);
            w.SByte(cVipType);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iUserID = r.Int32();
            iChooseRoomID = r.Int32();
            szUserToken = r.Str(32);
            cVipType = r.SByte();
        }
    }
}
