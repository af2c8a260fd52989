/*
 * Serializes and parses message 8460 of AllFiveMsgs.lua: a header struct, seven signed card bytes,
 * then cMainPlayer and cMaxMoreCard. WriteFields and ReadFields walk the fields in the same order,
 * so the wire layout is header, cCards[0] to cCards[6], cMainPlayer, cMaxMoreCard. Changing the
 * order in one method alone makes the other side misread every later byte.
 */
namespace Clone.Core.Net.Messages
{
    public sealed class AllFiveFirstRoundSendCardDef : global::Clone.Core.Net.Wire.NetMsg
    {
        public const string LuaClass = "AllFiveFirstRoundSendCardDef";

        public const string LuaModule = "AllFiveMsgs.lua";

        public const global::System.UInt16 MsgID = 8460;

        /// <summary>
        ///     length 7
        /// </summary>
        public global::System.SByte[] cCards = new global::System.SByte[7];

        public global::System.SByte cMainPlayer;

        public global::System.SByte cMaxMoreCard;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public override string WireName => LuaClass;

        public override string WireModule => LuaModule;

        public override global::System.UInt16 WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public AllFiveFirstRoundSendCardDef()
        {
            // The header's message type repeats MsgID, 8460, and its version is set to 3 only
            // here. A read replaces this header with the one it decodes.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8460;
        }

        protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            Clone.Core.Net.Wire.WireInit.CheckLength(cCards, 7, "AllFiveFirstRoundSendCardDef.cCards");
            for (var i0 = 0; i0 < 7; i0++)
            {
                w.SByte(cCards[i0]);
            }

            w.SByte(cMainPlayer);
            w.SByte(cMaxMoreCard);
        }

        protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cCards = new global::System.SByte[7];
            for (var i0 = 0; i0 < 7; i0++)
            {
                cCards[i0] = r.SByte();
            }

            cMainPlayer = r.SByte();
            cMaxMoreCard = r.SByte();
        }
    }
}
