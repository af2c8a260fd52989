/*
 * Packs and unpacks the notice sent when a user leaves a table. It is a header, a 32-bit user id,
 * then two signed bytes for the remaining table count and the reason. WriteFields and ReadFields
 * list the fields in the same order, which the peer depends on.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PlayerLeaveTableNoticeDef : NetMsg
    {
        public const string LuaClass = "PlayerLeaveTableNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4111;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iUserID;
        // 离开用户ID
        public sbyte cTableNumExtra;
        // 留牌局数
        public sbyte cReason;
        // 离开原因(0为正常离座，1为超时离座)

        public PlayerLeaveTableNoticeDef()
        {
            // Setting iMsgType to the same value as MsgID keeps the header and the class constant
            // in agreement; change both together.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4111;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.SByte(cTableNumExtra);
            // cReason is a signed byte, so only 0 and 1 are listed in the field's note, but any
            // value from -128 to 127 passes through unchecked.
            w.SByte(cReason);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iUserID = r.Int32();
            cTableNumExtra = r.SByte();
            cReason = r.SByte();
        }
    }
}
