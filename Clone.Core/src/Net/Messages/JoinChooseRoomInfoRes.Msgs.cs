/*
 * Carries an unsigned 32-bit iIP followed by the signed 32-bit iPort and iGameMode after the
 * common header, as message 65446.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class JoinChooseRoomInfoResDef : NetMsg
    {
        public const string LuaClass = "JoinChooseRoomInfoResDef";
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>
        /// 65446 still fits the ushort range (at most 65535), which the constant, WireMsgId and the
        /// header's ushort iMsgType all require.
        /// </summary>
        public const ushort MsgID = 65446;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// iIP is written as a raw UInt32 with no conversion in this class, so any byte order or
        /// formatting is left to WireWriter and callers.
        /// </summary>
        public uint iIP;
        public int iPort;
        public int iGameMode;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 65446; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public JoinChooseRoomInfoResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65446;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt32(iIP);
            w.Int32(iPort);
            w.Int32(iGameMode);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iIP = r.UInt32();
            iPort = r.Int32();
            iGameMode = r.Int32();
        }
    }
}
