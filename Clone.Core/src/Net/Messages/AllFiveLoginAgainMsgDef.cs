/*
 * Serializes and parses message 8457 of AllFiveMsgs.lua. In order it holds a header, cPos, 21 card
 * bytes, four 28-byte send-card arrays, nine single-byte state fields, the 64-bit table id, four
 * DominoLoginAgainPlayer structs, four 32-bit total win scores and the 32-bit game id. WriteFields
 * and ReadFields must list the fields in this same sequence. The signed-byte fields alone come to
 * 1 + 21 + 4 × 28 + 9 = 143 bytes before the table id.
 */
namespace Clone.Core.Net.Messages
{
    public sealed class AllFiveLoginAgainMsgDef : global::Clone.Core.Net.Wire.NetMsg
    {
        public const string LuaClass = "AllFiveLoginAgainMsgDef";

        public const string LuaModule = "AllFiveMsgs.lua";

        public const global::System.UInt16 MsgID = 8457;

        public global::System.SByte cPos;

        /// <summary>
        ///     length 21
        /// </summary>
        public global::System.SByte[] cCards = new global::System.SByte[21];

        /// <summary>
        ///     length 28
        /// </summary>
        public global::System.SByte[] cRightSendCards = new global::System.SByte[28];

        /// <summary>
        ///     length 28
        /// </summary>
        public global::System.SByte[] cLeftSendCards = new global::System.SByte[28];

        /// <summary>
        ///     length 28
        /// </summary>
        public global::System.SByte[] cTopSendCards = new global::System.SByte[28];

        /// <summary>
        ///     length 28
        /// </summary>
        public global::System.SByte[] cBottomSendCards = new global::System.SByte[28];

        public global::System.SByte cAllFiveCard;

        public global::System.SByte cTableState;

        public global::System.SByte cMode;

        public global::System.SByte cMainPlayer;

        public global::System.SByte cRoundPlayer;

        public global::System.SByte cGameBet;

        public global::System.SByte cCurJQBet;

        public global::System.SByte cLastCardNum;

        public global::System.SByte cMaxMoreCard;

        public global::System.Int64 llTableID;

        /// <summary>
        /// The four player structs go on the wire in field order pos0Def, pos1Def, pos2Def,
        /// pos3Def, and each is written and read as one DominoLoginAgainPlayer struct.
        /// </summary>
        public DominoLoginAgainPlayer pos0Def = new DominoLoginAgainPlayer();

        public DominoLoginAgainPlayer pos1Def = new DominoLoginAgainPlayer();

        public DominoLoginAgainPlayer pos2Def = new DominoLoginAgainPlayer();

        public DominoLoginAgainPlayer pos3Def = new DominoLoginAgainPlayer();

        /// <summary>
        ///     length 4
        /// </summary>
        public global::System.Int32[] iGameTotalWinScore = new global::System.Int32[4];

        public global::System.Int32 iGameId;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public override string WireName => LuaClass;

        public override string WireModule => LuaModule;

        public override global::System.UInt16 WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public AllFiveLoginAgainMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            // The message type in the header repeats MsgID, 8457, and the version is fixed at 3.
            msgHeadInfo.iMsgType = 8457;
        }

        protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            Clone.Core.Net.Wire.WireInit.CheckLength(cCards, 21, "AllFiveLoginAgainMsgDef.cCards");
            for (var i0 = 0; i0 < 21; i0++)
            {
                w.SByte(cCards[i0]);
            }

            // The four send-card arrays are written right, left, top, bottom. Each one first goes
            // through its own length check against 28 and then gives exactly 28 bytes, and
            // ReadFields keeps the same order.
            Clone.Core.Net.Wire.WireInit.CheckLength(cRightSendCards, 28, "AllFiveLoginAgainMsgDef.cRightSendCards");
            for (var i0 = 0; i0 < 28; i0++)
            {
                w.SByte(cRightSendCards[i0]);
            }

            Clone.Core.Net.Wire.WireInit.CheckLength(cLeftSendCards, 28, "AllFiveLoginAgainMsgDef.cLeftSendCards");
            for (var i0 = 0; i0 < 28; i0++)
            {
                w.SByte(cLeftSendCards[i0]);
            }

            Clone.Core.Net.Wire.WireInit.CheckLength(cTopSendCards, 28, "AllFiveLoginAgainMsgDef.cTopSendCards");
            for (var i0 = 0; i0 < 28; i0++)
            {
                w.SByte(cTopSendCards[i0]);
            }

            Clone.Core.Net.Wire.WireInit.CheckLength(cBottomSendCards, 28, "AllFiveLoginAgainMsgDef.cBottomSendCards");
            for (var i0 = 0; i0 < 28; i0++)
            {
                w.SByte(cBottomSendCards[i0]);
            }

            // Nine scalar bytes follow in declaration order from cAllFiveCard to cMaxMoreCard,
            // then the eight-byte table id.
            w.SByte(cAllFiveCard);
            w.SByte(cTableState);
            w.SByte(cMode);
            w.SByte(cMainPlayer);
            w.SByte(cRoundPlayer);
            w.SByte(cGameBet);
            w.SByte(cCurJQBet);
            w.SByte(cLastCardNum);
            w.SByte(cMaxMoreCard);
            w.Int64(llTableID);
            w.Struct(pos0Def, "DominoLoginAgainPlayer");
            w.Struct(pos1Def, "DominoLoginAgainPlayer");
            w.Struct(pos2Def, "DominoLoginAgainPlayer");
            w.Struct(pos3Def, "DominoLoginAgainPlayer");
            // The scores are 32-bit values written after all four player structs, and iGameId then
            // closes the message.
            Clone.Core.Net.Wire.WireInit.CheckLength(iGameTotalWinScore, 4, "AllFiveLoginAgainMsgDef.iGameTotalWinScore");
            for (var i0 = 0; i0 < 4; i0++)
            {
                w.Int32(iGameTotalWinScore[i0]);
            }

            w.Int32(iGameId);
        }

        protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r)
        {
            // A read assigns fresh arrays and structs rather than filling the existing ones. An
            // array or player reference taken from this message before the read keeps its old
            // contents.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cPos = r.SByte();
            // Lengths come from the constants, not from the wire, so a read always takes 21 card
            // bytes here and 28 for each send-card array.
            cCards = new global::System.SByte[21];
            for (var i0 = 0; i0 < 21; i0++)
            {
                cCards[i0] = r.SByte();
            }

            cRightSendCards = new global::System.SByte[28];
            for (var i0 = 0; i0 < 28; i0++)
            {
                cRightSendCards[i0] = r.SByte();
            }

            cLeftSendCards = new global::System.SByte[28];
            for (var i0 = 0; i0 < 28; i0++)
            {
                cLeftSendCards[i0] = r.SByte();
            }

            cTopSendCards = new global::System.SByte[28];
            for (var i0 = 0; i0 < 28; i0++)
            {
                cTopSendCards[i0] = r.SByte();
            }

            cBottomSendCards = new global::System.SByte[28];
            for (var i0 = 0; i0 < 28; i0++)
            {
                cBottomSendCards[i0] = r.SByte();
            }

            // Scalar reads must stay in the same order as the writes. Swapping two of them keeps
            // the byte count intact but puts each value into the other field.
            cAllFiveCard = r.SByte();
            cTableState = r.SByte();
            cMode = r.SByte();
            cMainPlayer = r.SByte();
            cRoundPlayer = r.SByte();
            cGameBet = r.SByte();
            cCurJQBet = r.SByte();
            cLastCardNum = r.SByte();
            cMaxMoreCard = r.SByte();
            llTableID = r.Int64();
            pos0Def = r.Struct(new DominoLoginAgainPlayer());
            pos1Def = r.Struct(new DominoLoginAgainPlayer());
            pos2Def = r.Struct(new DominoLoginAgainPlayer());
            pos3Def = r.Struct(new DominoLoginAgainPlayer());
            // The scores are read into a new four-element array after the four player structs,
            // matching the write order.
            iGameTotalWinScore = new global::System.Int32[4];
            for (var i0 = 0; i0 < 4; i0++)
            {
                iGameTotalWinScore[i0] = r.Int32();
            }

            iGameId = r.Int32();
        }
    }
}
