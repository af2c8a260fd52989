/*
 * Packs and unpacks a robot-information message holding a header and a robot count. WriteFields
 * and ReadFields handle only these two values, header first.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class RobotInfoServerMsgDef : NetMsg
    {
        public const string LuaClass = "RobotInfoServerMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4124;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Only the count travels through WriteFields. No field here holds the robot entries
        /// themselves, so the count is whatever the sender assigns.
        /// </summary>
        public int iRobotNum;
        // 机器人实际数量
        public const string LuaCustomStream = "lua/CommonMsgs.lua:465";

        public RobotInfoServerMsgDef()
        {
            // The header is given version 3 and a type matching MsgID, so the instance is ready to
            // write once iRobotNum is set.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4124;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRobotNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRobotNum = r.Int32();
        }

        protected internal override void ReadTrailer(WireReader r)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        protected internal override void WriteTrailer(WireWriter w)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }
    }
}
