/*
 * Defines two slot message types. Each one ties a Lua class name and module to a message id. It
 * writes a MsgHeadDef header followed by its own fields in one fixed order. ReadFields takes
 * values back in the same order and by position alone, with no names. Reordering or retyping a
 * field on only one side would therefore shift every value read after it.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SlotGameStartReqDef : NetMsg
    {
        public const string LuaClass = "SlotGameStartReqDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 40981;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>
        /// The constructor sets the header to version 3 and sets iMsgType to the same number as
        /// MsgID. A newly built request therefore already carries its own id in its header.
        /// </summary>
        public SlotGameStartReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40981;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameType;
        public int iUnitBet;
        /// <summary>
        /// llBetJQ is the only 64-bit field in this request and goes through Int64. Declaring it as
        /// int would shorten the body and move nothing else, because it is last.
        /// </summary>
        public long llBetJQ;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGameType);
            w.Int32(iUnitBet);
            w.Int64(llBetJQ);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Reading replaces the header object that the constructor filled in. After ReadFields,
            // the version and type are whatever was received. WireHeader returns the field, so it
            // reflects that replacement.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGameType = r.Int32();
            iUnitBet = r.Int32();
            llBetJQ = r.Int64();
        }
    }

    public sealed class SlotPreGameInfoNotice : NetMsg
    {
        public const string LuaClass = "SlotPreGameInfoNotice";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 41217;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public SlotPreGameInfoNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 41217;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameType;
        /// <summary>
        /// The body is two Int32 values after the header: iGameType, then iMulti.
        /// </summary>
        public int iMulti;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGameType);
            w.Int32(iMulti);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGameType = r.Int32();
            iMulti = r.Int32();
        }
    }
}
