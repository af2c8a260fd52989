// Message definition: DominoLoginAgainMsgDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8448, the largest of these. It holds a header, a position byte, three card arrays of 21,
/// 28 and 28 sbytes, eight scalar sbytes, a 64-bit table id, four nested DominoLoginAgainPlayer
/// structs, a four-element int array and a trailing int. The wire order differs from the
/// declaration order, and ReadFields mirrors WriteFields step by step.
/// </summary>
public sealed class DominoLoginAgainMsgDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoLoginAgainMsgDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8448;
    public sbyte cPos;
    public sbyte cTableState;
    public sbyte cMode;
    public sbyte cMainPlayer;
    public sbyte cRoundPlayer;
    public sbyte cGameBet;
    public sbyte cCurJQBet;
    public sbyte cLastCardNum;
    public sbyte cMaxMoreCard;
    public long llTableID;
    public int iGameId;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8448; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public sbyte[] cCards = new sbyte[21];
    public sbyte[] cRightSendCards = new sbyte[28];
    public sbyte[] cLeftSendCards = new sbyte[28];
    /// <summary>
    /// There is one nested struct for each position from 0 to 3. Each is serialized through
    /// w.Struct under the name DominoLoginAgainPlayer.
    /// </summary>
    public DominoLoginAgainPlayer pos0Def = new DominoLoginAgainPlayer();
    public DominoLoginAgainPlayer pos1Def = new DominoLoginAgainPlayer();
    public DominoLoginAgainPlayer pos2Def = new DominoLoginAgainPlayer();
    public DominoLoginAgainPlayer pos3Def = new DominoLoginAgainPlayer();
    public int[] iGameTotalWinScore = new int[4];
    public DominoLoginAgainMsgDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8448;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // cPos goes directly after the header and ahead of the arrays, even though it is declared
        // with the other scalars.
        w.SByte(cPos);
        // Each array is checked against its own count before its loop, 21 here and 28 for the two
        // arrays that follow. A shorter array cannot supply every index the loop reads.
        Clone.Core.Net.Wire.WireInit.CheckLength(cCards, 21, "DominoLoginAgainMsgDef.cCards");
        for (int _i0 = 0; _i0 < 21; _i0++) { w.SByte(cCards[_i0]); }
        Clone.Core.Net.Wire.WireInit.CheckLength(cRightSendCards, 28, "DominoLoginAgainMsgDef.cRightSendCards");
        for (int _i1 = 0; _i1 < 28; _i1++) { w.SByte(cRightSendCards[_i1]); }
        Clone.Core.Net.Wire.WireInit.CheckLength(cLeftSendCards, 28, "DominoLoginAgainMsgDef.cLeftSendCards");
        for (int _i2 = 0; _i2 < 28; _i2++) { w.SByte(cLeftSendCards[_i2]); }
        // The eight sbyte scalars follow the three arrays in exactly this order. They share one
        // type, so swapping two of them here but not in ReadFields would exchange their values
        // silently.
        w.SByte(cTableState);
        w.SByte(cMode);
        w.SByte(cMainPlayer);
        w.SByte(cRoundPlayer);
        w.SByte(cGameBet);
        w.SByte(cCurJQBet);
        w.SByte(cLastCardNum);
        w.SByte(cMaxMoreCard);
        // The 64-bit llTableID comes after the sbytes and before the four player structs.
        w.Int64(llTableID);
        w.Struct(pos0Def, "DominoLoginAgainPlayer");
        w.Struct(pos1Def, "DominoLoginAgainPlayer");
        w.Struct(pos2Def, "DominoLoginAgainPlayer");
        w.Struct(pos3Def, "DominoLoginAgainPlayer");
        Clone.Core.Net.Wire.WireInit.CheckLength(iGameTotalWinScore, 4, "DominoLoginAgainMsgDef.iGameTotalWinScore");
        for (int _i3 = 0; _i3 < 4; _i3++) { w.Int32(iGameTotalWinScore[_i3]); }
        // iGameId goes last, after iGameTotalWinScore, even though it is declared next to
        // llTableID.
        w.Int32(iGameId);
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        cPos = r.SByte();
        // Fresh arrays replace the three card arrays, so a reference to an old array keeps its
        // previous contents.
        cCards = new sbyte[21];
        for (int _i0 = 0; _i0 < 21; _i0++) { cCards[_i0] = r.SByte(); }
        cRightSendCards = new sbyte[28];
        for (int _i1 = 0; _i1 < 28; _i1++) { cRightSendCards[_i1] = r.SByte(); }
        cLeftSendCards = new sbyte[28];
        for (int _i2 = 0; _i2 < 28; _i2++) { cLeftSendCards[_i2] = r.SByte(); }
        cTableState = r.SByte();
        cMode = r.SByte();
        cMainPlayer = r.SByte();
        cRoundPlayer = r.SByte();
        cGameBet = r.SByte();
        cCurJQBet = r.SByte();
        cLastCardNum = r.SByte();
        cMaxMoreCard = r.SByte();
        llTableID = r.Int64();
        // Each position gets a new DominoLoginAgainPlayer instance from r.Struct, which replaces
        // the one created when the message was constructed.
        pos0Def = r.Struct<DominoLoginAgainPlayer>(new DominoLoginAgainPlayer());
        pos1Def = r.Struct<DominoLoginAgainPlayer>(new DominoLoginAgainPlayer());
        pos2Def = r.Struct<DominoLoginAgainPlayer>(new DominoLoginAgainPlayer());
        pos3Def = r.Struct<DominoLoginAgainPlayer>(new DominoLoginAgainPlayer());
        iGameTotalWinScore = new int[4];
        for (int _i3 = 0; _i3 < 4; _i3++) { iGameTotalWinScore[_i3] = r.Int32(); }
        iGameId = r.Int32();
    }
}
}
