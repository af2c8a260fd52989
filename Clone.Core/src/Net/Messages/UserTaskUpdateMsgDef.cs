/*
 * Serialises a MsgHeadDef followed by two unsigned 16-bit fields and one 64-bit progress value, in
 * the same order for writing and reading. The constructor sets header version 3 and type 4162, the
 * value MsgID and WireMsgId also return. ReadFields replaces the header object with the received
 * one, and WireHeader then reports that received header.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class UserTaskUpdateMsgDef : NetMsg
    {
        public const string LuaClass = "UserTaskUpdateMsgDef";
        public const string LuaModule = "CommonMsgs2.lua";
        public const ushort MsgID = 4162;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4162; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ushort usTaskType;
        public ushort usTaskId;
        public long llUpdateProgress;

        public UserTaskUpdateMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4162;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Both ids are ushort and go over the wire as UInt16, so they hold values from 0 to
            // 65535. Their order, type before id, must match ReadFields.
            w.UInt16(usTaskType);
            w.UInt16(usTaskId);
            w.Int64(llUpdateProgress);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            usTaskType = r.UInt16();
            usTaskId = r.UInt16();
            llUpdateProgress = r.Int64();
        }
    }
}
