/*
 * Carries a 32-bit count, iFaceChatNum, after the common header as message 4139, and writes and
 * reads those two fields in the same order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class FaceChatConfResDef : NetMsg
    {
        public const string LuaClass = "FaceChatConfResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4139;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iFaceChatNum;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        /// <summary>
        /// LuaCustomStream is used only as an argument to the exception raised by the two trailer
        /// methods below.
        /// </summary>
        public const string LuaCustomStream =
            "lua/CommonMsgs.lua:722";
        public override ushort WireMsgId { get { return 4139; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public FaceChatConfResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4139;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iFaceChatNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iFaceChatNum = r.Int32();
        }

        /// <summary>
        /// Both trailer overrides throw unconditionally, so any path through the base class that
        /// calls ReadTrailer or WriteTrailer on this type ends in a WireFormatException built from
        /// LuaClass and LuaCustomStream.
        /// </summary>
        protected internal override void ReadTrailer(WireReader r)
        { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }

        protected internal override void WriteTrailer(WireWriter w)
        { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
    }
}
