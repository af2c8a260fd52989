/*
 * Carries request 40979: a header followed by a single Int32, iBuffCount.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SetFishReqDef : NetMsg
    {
        public const string LuaClass = "SetFishReqDef";
        public const string LuaModule = "BigBassSlotMsg.lua";
        public const ushort MsgID = 40979;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iBuffCount;

        public SetFishReqDef()
        {
            // Presets header version 3 and a type equal to MsgID for requests built locally.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40979;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iBuffCount);
        }
        /// <summary>
        /// Reading replaces msgHeadInfo with a new MsgHeadDef filled from the wire, so the
        /// constructor's values are lost on receipt. iBuffCount is read after the header.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iBuffCount = r.Int32();
        }
    }
}
