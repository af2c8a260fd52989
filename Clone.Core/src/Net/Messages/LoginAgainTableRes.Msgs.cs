/*
 * Carries six body fields after the common header as message 4112, in wire order cPos, cMode,
 * cTableState, cPos0Color, iTemp, llTableID, mixing signed bytes with 32-bit and 64-bit integers.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class LoginAgainTableResDef : NetMsg
    {
        public const string LuaClass = "LoginAgainTableResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4112;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos;
        /// <summary>
        /// cMode is declared int and goes out through Int32, so despite its prefix it takes a
        /// four-byte field rather than a signed byte, and the position of every field after it
        /// depends on that.
        /// </summary>
        public int cMode;
        public sbyte cTableState;
        public sbyte cPos0Color;
        public int iTemp;
        public long llTableID;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4112; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public LoginAgainTableResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4112;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.Int32(cMode);
            w.SByte(cTableState);
            w.SByte(cPos0Color);
            w.Int32(iTemp);
            // llTableID is the only 64-bit field and is written last.
            w.Int64(llTableID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cPos = r.SByte();
            cMode = r.Int32();
            cTableState = r.SByte();
            cPos0Color = r.SByte();
            iTemp = r.Int32();
            llTableID = r.Int64();
        }
    }
}
