/*
 * Packs and unpacks a message made of a header, three integers about a task, two signed-byte flags
 * and an unsigned 16-bit target count. WriteFields and ReadFields walk the same fields in the same
 * order, header first. Adding, removing or reordering a field in one method without the other
 * shifts every later value when the peer reads it.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PhonecardTaskStartServerMsgDef : NetMsg
    {
        public const string LuaClass = "PhonecardTaskStartServerMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4121;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iTaskType;
        public int iTaskAwardNum;
        // 任务奖励JQ
        public int iTaskTaskParams;
        // 任务参数, 目标数量
        public sbyte cNewTask;
        // 0 任务信息, 1 新的任务
        public sbyte cTemp;
        // 任务发生变化
        public ushort usTargetNum;
        // 任务的目标给数

        public PhonecardTaskStartServerMsgDef()
        {
            // A new instance gets header version 3 and a message type equal to MsgID. A message
            // built with the constructor can be written without further header setup.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4121;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iTaskType);
            w.Int32(iTaskAwardNum);
            w.Int32(iTaskTaskParams);
            w.SByte(cNewTask);
            w.SByte(cTemp);
            w.UInt16(usTargetNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // The header field is reassigned with what the reader returns, not filled in place.
            // After a read, WireHeader reports the received version and type, not the values the
            // constructor set.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iTaskType = r.Int32();
            iTaskAwardNum = r.Int32();
            iTaskTaskParams = r.Int32();
            cNewTask = r.SByte();
            cTemp = r.SByte();
            usTargetNum = r.UInt16();
        }
    }
}
