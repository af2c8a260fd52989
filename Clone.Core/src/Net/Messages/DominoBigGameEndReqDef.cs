/*
 * Defines a message whose body is the standard MsgHeadDef followed by one sbyte, cOption. The
 * constructor sets header version 3 and type 4108, the same value as MsgID and WireMsgId.
 * ReadFields replaces that header with the one received and then reads cOption, mirroring the
 * order WriteFields uses.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class DominoBigGameEndReqDef : NetMsg
    {
        public const string LuaClass = "DominoBigGameEndReqDef";
        public const string LuaModule = "DominoMsgs.lua";
        public const ushort MsgID = 4108;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4108; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cOption;

        public DominoBigGameEndReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4108;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The single option byte is the only field after the header, so the body is one sbyte
            // long.
            w.SByte(cOption);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cOption = r.SByte();
        }
    }
}
