/*
 * Sent as message 65445, this has the same field sequence as JoinChooseRoomReqDef (iUserID,
 * iChooseRoomID, the szUserToken string, cVipType) with a trailing ushort usPwd.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class JoinChooseRoomPwdReqDef : NetMsg
    {
        public const string LuaClass = "JoinChooseRoomPwdReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65445;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iUserID;
        public int iChooseRoomID;
        /// <summary>
        /// szUserToken starts as an empty string rather than null, so writing before it is set
        /// still hands w.Str a string.
        /// </summary>
        public string szUserToken = "";
        public sbyte cVipType;
        public ushort usPwd;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 65445; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public JoinChooseRoomPwdReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65445;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.Int32(iChooseRoomID);
            // The width 32 here and in ReadFields must match each other.
            w.Str(szUserToken, 32);
            w.SByte(cVipType);
            w.UInt16(usPwd);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iUserID = r.Int32();
            iChooseRoomID = r.Int32();
            szUserToken = r.Str(32);
            cVipType = r.SByte();
            // usPwd is read last, so everything before it must follow exactly the layout used in
            // WriteFields.
            usPwd = r.UInt16();
        }
    }
}
