/*
 * Defines the common header that the message classes embed as msgHeadInfo: eight fields, from a
 * byte cVersion to a 32-bit iClientVersion, serialised in declaration order through WriteFields
 * and ReadFields.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class MsgHeadDef : WireStruct
    {
        public const string LuaClass = "MsgHeadDef";
        public const string LuaModule = "CommonMsgs.lua";

        /// <summary>
        /// cVersion is an unsigned byte; the message constructors set it to 3.
        /// </summary>
        public byte cVersion;
        public sbyte cMsgFromType;
        public sbyte cFlag;
        public sbyte cFlag2;
        /// <summary>
        /// iMsgType is a ushort, so message ids such as 65446 fit but nothing above 65535 can.
        /// </summary>
        public ushort iMsgType;
        public short iSocketIndex;
        public int iUserID;
        public int iClientVersion;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        protected internal override void WriteFields(WireWriter w) { w.Byte(cVersion); w.SByte(cMsgFromType); w.SByte(cFlag); w.SByte(cFlag2); w.UInt16(iMsgType); w.Int16(iSocketIndex); w.Int32(iUserID); w.Int32(iClientVersion); }
        protected internal override void ReadFields(WireReader r) { cVersion = r.Byte(); cMsgFromType = r.SByte(); cFlag = r.SByte(); cFlag2 = r.SByte(); iMsgType = r.UInt16(); iSocketIndex = r.Int16(); iUserID = r.Int32(); iClientVersion = r.Int32(); }
    }
}
