/*
 * Defines a request and response message pair whose payload starts with the shared MsgHeadDef
 * header, and the response adds one signed-byte result. Each constructor stamps the header with
 * version 3 and a message type equal to the class's own MsgID. WriteFields and ReadFields walk the
 * same fields in the same order, so a written message reads back field for field.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{

    public sealed class SyncPlayVipReqDef : NetMsg
    {
        public const ushort MsgID = 4628;
        public const string LuaClass = "SyncPlayVipReqDef";
        public const string LuaModule = "PlayVipMsg.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            /// <summary>
            /// Exposed through WireHeader. ReadFields replaces this object with whatever r.Struct
            /// returns, so the constructor's values survive a read only if the incoming header
            /// carries them.
            /// </summary>
            public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public SyncPlayVipReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4628;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    public sealed class SyncPlayVipResDef : NetMsg
    {
        public const ushort MsgID = 4629;
        public const string LuaClass = "SyncPlayVipResDef";
        public const string LuaModule = "PlayVipMsg.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Follows the header in both write and read as a single signed byte, so it holds -128 to
        /// 127.
        /// </summary>
        public sbyte cSuccess;

        public SyncPlayVipResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4629;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            w.SByte(cSuccess);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
        }
    }
}
